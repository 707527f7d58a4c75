using System;
using System.Linq;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Interfaces;
using Renlaza.ASS.Data.Context;
using Renlaza.ASS.Entities;
using Renlaza.ASS.Factories;
using Unity;
using Xunit;

namespace Renlaza.Backend.Tests.ASS
{
    public class ASSFactoryTests
    {
        [Fact]
        public void ResolvesEachClassItRegisters()
        {
            // Unresolved lists the registered classes in the "Renlaza.ASS" namespace that fail to
            // resolve; an empty list means every one resolves.
            Assert.Empty(Registrations.Unresolved(new ASSFactory(), "Renlaza.ASS", "ASSContext"));
        }

        /// <summary>
        /// Writes an article row through its own ASSContext and adds a note for that article
        /// through IHistory from a child container. A new context then reads the row back and
        /// checks for the note.
        /// </summary>
        [Fact]
        public void ANoteOnAnArticle_ReachesTheArticle_ByTheTypeTheHistoryLooksItUpBy()
        {
            int id = Unique.Id();
            using (var db = new ASSContext())
            {
                // The article is saved with a modified date a minute before the note's date.
                db.ArticlesDW.Add(new ArticleDWInfo { Id = id, Title = "VPN", ModifiedDate = DateTime.Now.AddMinutes(-1) });
                db.SaveChanges();
            }

            var history = Registrations.Container(new ASSFactory()).CreateChildContainer().Resolve<IHistory>();
            history.AddNote(new HistoryInfo { ItemType = RenlazaType.Article, ItemId = id, Type = NoteType.Note, DescriptionNoHtml = "Ver anexo" }, DateTime.Now);

            using (var db = new ASSContext())
            {
                // The note's plain text is expected on the article's row.
                Assert.Contains(db.ArticlesDW.Where(x => x.Id == id), x => x.Note == "Ver anexo");
            }
        }
    }
}
