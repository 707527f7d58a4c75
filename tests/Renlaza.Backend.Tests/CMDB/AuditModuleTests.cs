/*
 * Checks the scheduled audit notice end to end. An audit with an alarm, a mail template and both
 * dates in the past is added and then updated through IAudit. AuditModule then runs with no
 * parameters. The test expects the templated mail, one Creation and one Edition note, and
 * ScheduleFlag set on the stored audit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Interfaces;
using Renlaza.Backend.Tests.Common;
using Renlaza.CMDB.Data.Context;
using Renlaza.CMDB.Entities;
using Renlaza.CMDB.Interfaces;
using Renlaza.CMDB.Modules;
using Unity;
using Xunit;
using ApplicationCode = Renlaza.Common.Entities.ApplicationCode;

namespace Renlaza.Backend.Tests.CMDB
{
    /// <summary>Needs the SMTP server of tests/servers/smtp.sh (RENLAZA_SMTP_PORT, RENLAZA_SMTP_DIR).</summary>
    public class AuditModuleTests
    {
        [Fact]
        public void Run_MailsTheNoticeOfAnAuditAddedAndUpdatedThroughIAudit_AndMarksItSent()
        {
            using (var suite = new Suite())
            {
                var (project, _, _) = suite.Project(RenlazaType.Audit);
                suite.MailServer(ApplicationCode.CMDB, project);
                // The template's name uses {{Name}}, so the mail subject follows the audit's name.
                var template = new MailTemplateInfo { Name = "Aviso {{Name}}", Body = "<p>{{Name}}</p>", Type = RenlazaType.Audit, ProjectId = project };
                suite.Container.Resolve<IMail>().AddTemplate(template);
                var audits = suite.Container.Resolve<IAudit>();
                // HasAlarm is true, AlertDay is 5, and the dates run from ten days ago to
                // yesterday.
                var audit = new AuditInfo { Name = "Inventario", ProjectId = project, ResponsibleId = suite.UserId, TemplateId = template.Id,
                    InitialDate = DateTime.Now.AddDays(-10), FinalDate = DateTime.Now.AddDays(-1), HasAlarm = true, AlertDay = 5 };
                audits.Add(audit);
                // The update goes through a copy renamed with the project id appended. With the
                // template's {{Name}} this makes a subject unique to this test, which Received
                // then looks for.
                var renamed = new AuditInfo();
                Generic.CopyValues(audit, renamed);
                renamed.Name = "Inventario " + project;
                audits.Update(renamed);

                // The module runs after both the add and the update, so the notice should use the
                // renamed audit.
                new AuditModule().Run(new Dictionary<string, string>());

                Suite.Received("Aviso Inventario " + project);
                // Ordering by type makes the check independent of the order in which the history
                // lists its notes.
                Assert.Equal(new[] { NoteType.Creation, NoteType.Edition }, suite.Container.Resolve<IHistory>().ListNotes(RenlazaType.Audit, audit.Id).Select(x => x.Type).OrderBy(x => x).ToArray());
                using (var db = new CMDBContext())
                {
                    // ScheduleFlag is expected to be set once the notice has been mailed.
                    Assert.True(db.Audits.Single(x => x.Id == audit.Id).ScheduleFlag);
                }
            }
        }
    }
}
