/*
 * Checks IItemTemplate in two ways. A template made from a case keeps its fields and gives them
 * back as a case. A template can also be renamed and deleted, after which it no longer yields a
 * case. Reads go through a second container so they see the saved rows.
 */
using System.Linq;
using Renlaza.ASMS.Entities;
using Renlaza.QUAMELIO.Data.Context;
using Renlaza.QUAMELIO.Entities;
using Renlaza.QUAMELIO.Factories;
using Renlaza.QUAMELIO.Interfaces;
using Unity;
using Xunit;

namespace Renlaza.Backend.Tests.QUAMELIO
{
    public class ItemTemplateTests
    {
        [Fact]
        public void AddTemplate_KeepsTheCaseFields_AndGetObjectfromTemplateGivesThemBackWithNames()
        {
            int project = Unique.Id();
            using (var container = Registrations.Container(new QUAMELIOFactory()))
            {
                var context = container.Resolve<QUAMELIOContext>();
                var company = new CompanyInfo { Name = "Acme" };
                context.Companies.Add(company);
                context.SaveChanges();
                var rule = container.Resolve<IItemTemplate>();

                // The company is saved first so its Id exists for the template's case fields.
                rule.AddTemplate("Clave olvidada", new ItemOpened { Type = RenlazaType.Request, ProjectId = project, PriorityId = 2, CompanyId = company.Id });

                // Templates are listed by project and case type, so the Request template is the
                // only one and the Incident list is empty.
                var template = rule.ListbyProject(project, RenlazaType.Request).Single();
                Assert.Empty(rule.ListbyProject(project, RenlazaType.Incident));
                // Resolved from a new container so the case is built from the stored template.
                var item = Registrations.Container(new QUAMELIOFactory()).Resolve<IItemTemplate>().GetObjectfromTemplate(template.Id.Value);
                // CompanyName is filled from the company row and was not set on the case given to
                // AddTemplate.
                Assert.Equal(new object[] { RenlazaType.Request, project, 2, company.Id, "Acme" }, new object[] { item.Type, item.ProjectId, item.PriorityId, item.CompanyId, item.CompanyName });
            }
        }

        [Fact]
        public void UpdateAndDelete_ChangeTheTemplate_AndAMissingOneGivesNoCase()
        {
            int project = Unique.Id();
            using (var container = Registrations.Container(new QUAMELIOFactory()))
            {
                var rule = container.Resolve<IItemTemplate>();
                var template = new ItemTemplateInfo { Name = "Alta", CaseType = RenlazaType.Request, ProjectId = project };
                rule.Add(template);

                template.Name = "Alta de usuario";
                rule.Update(template);
                // A separate container reads the stored name after Update.
                Assert.Equal("Alta de usuario", Registrations.Container(new QUAMELIOFactory()).Resolve<IItemTemplate>().GetObject(template.Id.Value).Name);

                rule.Delete(template.Id.Value);
                Assert.Empty(rule.ListbyProject(project, RenlazaType.Request));
                // A deleted template id gives null instead of a case.
                Assert.Null(rule.GetObjectfromTemplate(template.Id.Value));
            }
        }
    }
}
