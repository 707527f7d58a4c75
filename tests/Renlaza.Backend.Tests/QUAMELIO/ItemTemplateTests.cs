using System.Linq;
using Renlaza.ASMS.Entities;
using Renlaza.QUAMELIO.Business.Rules;
using Renlaza.QUAMELIO.Data.Context;
using Renlaza.QUAMELIO.Entities;
using Renlaza.QUAMELIO.Interfaces;
using Unity;
using Xunit;

namespace Renlaza.Backend.Tests.QUAMELIO
{
    public class ItemTemplateTests
    {
        /// <summary>ItemTemplate built as QUAMELIOFactory registers it.</summary>
        private static IItemTemplate NewItemTemplate(QUAMELIOContext context)
        {
            var container = new UnityContainer();
            container.RegisterInstance(context);
            container.RegisterType<IItemTemplate, ItemTemplate>();
            return container.Resolve<IItemTemplate>();
        }

        [Fact]
        public void AddTemplate_KeepsTheCaseFields_AndGetObjectfromTemplateGivesThemBackWithNames()
        {
            int project = Unique.Id();
            using (var context = new QUAMELIOContext())
            {
                var company = new CompanyInfo { Name = "Acme" };
                context.Companies.Add(company);
                context.SaveChanges();
                var rule = NewItemTemplate(context);

                rule.AddTemplate("Clave olvidada", new ItemOpened { Type = RenlazaType.Request, ProjectId = project, PriorityId = 2, CompanyId = company.Id });

                var template = rule.ListbyProject(project, RenlazaType.Request).Single();
                Assert.Empty(rule.ListbyProject(project, RenlazaType.Incident));
                var item = NewItemTemplate(new QUAMELIOContext()).GetObjectfromTemplate(template.Id.Value);
                Assert.Equal(new object[] { RenlazaType.Request, project, 2, company.Id, "Acme" }, new object[] { item.Type, item.ProjectId, item.PriorityId, item.CompanyId, item.CompanyName });
            }
        }

        [Fact]
        public void UpdateAndDelete_ChangeTheTemplate_AndAMissingOneGivesNoCase()
        {
            int project = Unique.Id();
            using (var context = new QUAMELIOContext())
            {
                var rule = NewItemTemplate(context);
                var template = new ItemTemplateInfo { Name = "Alta", CaseType = RenlazaType.Request, ProjectId = project };
                rule.Add(template);

                template.Name = "Alta de usuario";
                rule.Update(template);
                Assert.Equal("Alta de usuario", NewItemTemplate(new QUAMELIOContext()).GetObject(template.Id.Value).Name);

                rule.Delete(template.Id.Value);
                Assert.Empty(rule.ListbyProject(project, RenlazaType.Request));
                Assert.Null(rule.GetObjectfromTemplate(template.Id.Value));
            }
        }
    }
}
