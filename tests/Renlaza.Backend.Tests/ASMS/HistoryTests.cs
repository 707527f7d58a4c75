/*
 * Checks that notes reach the cases side when added through two paths: the plain IHistory
 * resolution, and the IHistoriable registered under the Incident type name. Each test opens a
 * Suite, creates an Incident project and model, and adds an item in the project's open state
 * before adding the note, because the note refers to item.Id. The first test reads the note back
 * from the QUAMELIO context's ItemsDW rows. The second test sets an alarm rule before the item
 * exists and reads back which items it alerted.
 */
using System;
using System.Linq;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Interfaces;
using Renlaza.Backend.Tests.Common;
using Renlaza.QUAMELIO.Data.Context;
using Renlaza.QUAMELIO.Entities;
using Renlaza.QUAMELIO.Interfaces;
using Unity;
using Xunit;

namespace Renlaza.Backend.Tests.ASMS
{
    public class HistoryTests
    {
        [Fact]
        public void AddNote_ThroughTheUnnamedHistory_ReachesTheCasesHistory()
        {
            using (var suite = new Suite())
            {
                int model = Unique.Id();
                // The tuple's second part is used as the open StateId, and its third part is
                // ignored.
                var (project, open, _) = suite.Project(RenlazaType.Incident, model);
                var item = suite.Container.Resolve<IItems>().Add(new ItemInfo { Type = RenlazaType.Incident, Subject = "Sin red", ProjectId = project, ModelId = model, StateId = open });

                suite.Container.Resolve<IHistory>().AddNote(new HistoryInfo { Type = NoteType.Note, ItemId = item.Id, ItemType = RenlazaType.Incident, Visible = true, DescriptionNoHtml = "Reiniciado" });

                using (var db = new QUAMELIOContext())
                {
                    // Exactly one ItemsDW row for the item carries the note text.
                    Assert.Equal(1, db.ItemsDW.Count(x => x.Id == item.Id && x.Note == "Reiniciado"));
                }
            }
        }

        [Fact]
        public void AddNote_OfTheCasesHistoriable_EvaluatesTheCasesNoteRules()
        {
            using (var suite = new Suite())
            {
                int model = Unique.Id();
                var (project, open, _) = suite.Project(RenlazaType.Incident, model);
                // The rule is keyed by the model id as a string and is created before the item, so
                // the note is the first event it can see.
                var rule = AlarmRule.Add(model.ToString(), project, "HasNewPublicNote", "true");
                var item = suite.Container.Resolve<IItems>().Add(new ItemInfo { Type = RenlazaType.Incident, Subject = "Sin red", ProjectId = project, ModelId = model, StateId = open });

                // Unlike the first test, the caller sets UserId and Date on the note.
                suite.Container.Resolve<IHistoriable>(RenlazaType.Incident.ToString()).AddNote(new HistoryInfo { Type = NoteType.Note, ItemId = item.Id, ItemType = RenlazaType.Incident, UserId = suite.UserId, Date = DateTime.Now, Visible = true, DescriptionNoHtml = "Reiniciado" });

                // The rule alerted exactly this item and no other.
                Assert.Equal(new[] { item.Id }, AlarmRule.Alerts(rule));
            }
        }
    }
}
