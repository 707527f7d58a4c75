/*
 * Checks that a template added from a UTF-8 stream comes back with the same text when written to
 * another stream. The test also checks that listing by type and the full list include the template
 * under its name.
 */
using System.IO;
using System.Linq;
using System.Text;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Interfaces;
using Unity;
using Xunit;

namespace Renlaza.Backend.Tests.ASMS
{
    public class TemplatesTests
    {
        [Fact]
        public void AddFromAStream_GetIntoAStream_GiveTheSameText()
        {
            string name = "Bienvenida " + Unique.Id();
            using (var container = AsmsContainer.Create())
            {
                var templates = container.Resolve<ITemplates>();
                // The text contains "ñ", so the round trip also covers a character that takes two
                // bytes in UTF-8.
                int id = templates.Add(name, RenlazaType.Contract, new MemoryStream(Encoding.UTF8.GetBytes("Hola {{Name}}, año nuevo")));
                var output = new MemoryStream();
                templates.Get(id, output);

                Assert.Equal("Hola {{Name}}, año nuevo", Encoding.UTF8.GetString(output.ToArray()));
                Assert.Contains(templates.ListbyType(RenlazaType.Contract), x => x.Id == id);
                // A listing for another type leaves the template out.
                Assert.DoesNotContain(templates.ListbyType(RenlazaType.Invoice), x => x.Id == id);
                Assert.Equal(name, templates.List().Single(x => x.Id == id).Name);
            }
        }
    }
}
