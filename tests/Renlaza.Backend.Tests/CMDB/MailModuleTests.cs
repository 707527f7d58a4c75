/*
 * Sends one templated mail about an audit through MailModule and reads it back from the test SMTP
 * server. The suite's project gets a mail server, plus a template whose subject and body use the
 * audit's Name and its user's name. The audit is saved in its own context. Run receives every id
 * as a string, and Suite.Received finds the message by its rendered subject.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Interfaces;
using Renlaza.Backend.Tests.Common;
using Renlaza.CMDB.Data.Context;
using Renlaza.CMDB.Entities;
using Renlaza.CMDB.Modules;
using Unity;
using Xunit;
using ApplicationCode = Renlaza.Common.Entities.ApplicationCode;

namespace Renlaza.Backend.Tests.CMDB
{
    /// <summary>Needs the SMTP server of tests/servers/smtp.sh (RENLAZA_SMTP_PORT, RENLAZA_SMTP_DIR).</summary>
    public class MailModuleTests
    {
        [Fact]
        public void Run_MailsTheTemplateAboutTheAuditToTheUser()
        {
            using (var suite = new Suite())
            {
                var (project, _, _) = suite.Project(RenlazaType.Audit);
                suite.MailServer(ApplicationCode.RENLAZA_SERVICE_DESK, project);
                var template = new MailTemplateInfo { Name = "Auditoría {{Name}}", Body = "<p>{{User.Name}}: {{Name}}</p>", Type = RenlazaType.Audit, ProjectId = project };
                suite.Container.Resolve<IMail>().AddTemplate(template);
                var audit = new AuditInfo { Name = "Inventario " + project, ProjectId = project, ResponsibleId = suite.UserId, InitialDate = DateTime.Now, FinalDate = DateTime.Now.AddDays(1) };
                using (var db = new CMDBContext())
                {
                    db.Audits.Add(audit);
                    db.SaveChanges();
                }

                // The audit type goes in as its numeric enum value, and every id as a string.
                new MailModule().Run(new Dictionary<string, string>
                {
                    { "templateId", template.Id.ToString() }, { "projectId", project.ToString() }, { "typeId", ((int)RenlazaType.Audit).ToString() },
                    { "itemId", audit.Id.ToString() }, { "userId", suite.UserId.ToString() }
                });

                // The placeholders render from the audit: Name becomes "Inventario" plus the
                // project id, so the subject and body text are known exactly.
                var message = Suite.Received("Auditoría Inventario " + project);
                Assert.Equal("ana@renlaza.test", message.To.Mailboxes.Single().Address);
                Assert.Contains("Ana: Inventario " + project, message.HtmlBody);
            }
        }
    }
}
