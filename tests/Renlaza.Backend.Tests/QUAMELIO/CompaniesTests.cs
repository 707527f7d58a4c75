/*
 * Checks how a company is attached to a project, as a client company or as a provider, and how
 * that changes the project's company searches and listings. It works on the test database through
 * the container the QUAMELIO factory registers.
 */
using System.Linq;
using Renlaza.ASMS.Entities;
using Renlaza.QUAMELIO.Data.Context;
using Renlaza.QUAMELIO.Factories;
using Renlaza.QUAMELIO.Interfaces;
using Unity;
using Xunit;

namespace Renlaza.Backend.Tests.QUAMELIO
{
    public class CompaniesTests
    {
        [Fact]
        public void AddProject_MovesACompanyIntoTheProjectsClientsOrProviders_AndClientsFindTheirOwn()
        {
            int project = Unique.Id(), client = Unique.Id();
            var name = "Acme " + project;
            var container = Registrations.Container(new QUAMELIOFactory());
            var context = container.Resolve<QUAMELIOContext>();
            var companies = new[] { new CompanyInfo { Name = name + " Norte", StatusId = 1 }, new CompanyInfo { Name = name + " Sur", StatusId = 0 } };
            context.Companies.AddRange(companies);
            context.SaveChanges();
            // Needs companies[1].Id, which exists only after the first SaveChanges. The link makes
            // the client user a member of that company.
            context.UserCompanies.Add(new UserCompanyInfo { UserId = client, CompanyId = companies[1].Id });
            context.SaveChanges();
            var module = container.Resolve<ICompanies>();

            // Both companies are found before being attached, whether their StatusId is 1 or 0.
            Assert.Equal(2, module.SearchnoProject(name, project, RenlazaType.Company).Count);
            module.AddProject(companies[0].Id, project, RenlazaType.Company);
            module.AddProject(companies[1].Id, project, RenlazaType.Company);
            // The same company is attached twice, as Company and as Provider, so it is expected in
            // both project lists.
            module.AddProject(companies[1].Id, project, RenlazaType.Provider);

            Assert.Empty(module.SearchnoProject(name, project, RenlazaType.Company));
            Assert.Equal(new[] { companies[0].Id, companies[1].Id }, module.ListAllCompanybyProject(project).Select(x => x.Id).OrderBy(x => x));
            Assert.Equal(new[] { companies[1].Id }, module.ListAllProviderbyProject(project).Select(x => x.Id));
            // An empty search text still finds the company the client is linked to in the project.
            Assert.Equal(new[] { companies[1].Id }, module.SearchCompanybyClient("", client, project).Select(x => x.Id));
        }
    }
}
