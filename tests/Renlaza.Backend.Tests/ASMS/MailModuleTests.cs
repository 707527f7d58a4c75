/*
 * Runs the mail module end to end. It gives a contract project a mail server, stores a template
 * whose subject and body use the {{Name}} and {{User.Name}} placeholders, creates a company and a
 * contract, then passes their ids as strings to MailModule.Run. It then reads back the message the
 * test SMTP server received. The subject "Contrato {{Name}}" becomes "Contrato Soporte <project>"
 * from the contract's name, and the body takes the user's name from userId.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Interfaces;
using Renlaza.ASMS.Modules;
using Renlaza.Backend.Tests.Common;
using Renlaza.Common.Entities;
using Unity;
using Xunit;

namespace Renlaza.Backend.Tests.ASMS
{
    /// <summary>Needs the SMTP server of tests/servers/smtp.sh (RENLAZA_SMTP_PORT, RENLAZA_SMTP_DIR).</summary>
    public class MailModuleTests
    {
        [Fact]
        public void Run_MailsTheTemplateAboutTheContractToTheUser()
        {
            using (var suite = new Suite())
            {
                var (project, _, _) = suite.Project(RenlazaType.Contract);
                suite.MailServer(ApplicationCode.RENLAZA_SERVICE_DESK, project);
                var template = new MailTemplateInfo { Name = "Contrato {{Name}}", Body = "<p>{{User.Name}}: {{Name}}</p>", Type = RenlazaType.Contract, ProjectId = project };
                suite.Container.Resolve<IMail>().AddTemplate(template);
                var company = new CompanyInfo { Name = "Proveedor " + project, StatusId = 1 };
                // The company is saved through its own context first, because the contract needs
                // company.Id.
                using (var db = new BaseContext())
                {
                    db.Companies.Add(company);
                    db.SaveChanges();
                }
                var contract = new ContractInfo { Name = "Soporte " + project, CompanyId = company.Id, Type = RenlazaType.Contract, Value = 1200m, StartDate = DateTime.Today };
                suite.Container.Resolve<IContract>().Add(contract, project);

                // Every argument is a string; typeId is the enum's integer value, not its name.
                new MailModule().Run(new Dictionary<string, string>
                {
                    { "templateId", template.Id.ToString() }, { "projectId", project.ToString() }, { "typeId", ((int)RenlazaType.Contract).ToString() },
                    { "itemId", contract.Id.ToString() }, { "userId", suite.UserId.ToString() }
                });

                // The message is found by its rendered subject, which includes the project id so
                // it matches only this run.
                var message = Suite.Received("Contrato Soporte " + project);
                Assert.Equal("ana@renlaza.test", message.To.Mailboxes.Single().Address);
                Assert.Contains("Ana: Soporte " + project, message.HtmlBody);
            }
        }
    }
}
