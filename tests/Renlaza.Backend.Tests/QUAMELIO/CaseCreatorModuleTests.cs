/*
 * Runs the scheduled case creator end to end against a local IMAP mailbox. It sets up a project, a
 * category type, a service, a mail script and a mail configuration bound to a schedule id, then
 * delivers messages. It runs CaseCreatorModule with that schedule id and reads the resulting cases
 * and mail logs back from the database. The first run must turn the message into a case shaped by
 * the script and log its Message-ID as an inbox entry. The second run must still create the case
 * for a message delivered after one that has no Message-ID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Entities;
using Renlaza.Backend.Tests.Common;
using Renlaza.Common.Entities;
using Renlaza.QUAMELIO.Data.Context;
using Renlaza.QUAMELIO.Entities;
using Renlaza.QUAMELIO.Interfaces;
using Renlaza.QUAMELIO.Modules;
using Unity;
using Xunit;

namespace Renlaza.Backend.Tests.QUAMELIO
{
    /// <summary>Needs the IMAP server of tests/servers/mail.sh (RENLAZA_MAIL_DIR, RENLAZA_IMAP_PORT, RENLAZA_MAIL_USER, RENLAZA_MAIL_PASSWORD).</summary>
    public class CaseCreatorModuleTests
    {
        /// <summary>
        /// Reads a setting from the environment and falls back to the given default when the
        /// variable is unset, so the test runs against the mail.sh defaults without configuration.
        /// </summary>
        private static string Setting(string name, string value) => Environment.GetEnvironmentVariable(name) ?? value;

        [Fact]
        public void Run_CreatesACaseOfTheMailboxScriptFromTheNewMessage_AndLogsIt_AndGoesOnPastAMessageWithoutMessageId()
        {
            using (var suite = new Suite())
            {
                // Fresh ids keep this run's model, category and schedule apart from rows that
                // earlier runs left in the test database. The schedule id also makes each subject
                // and Message-ID unique.
                int model = Unique.Id(), category = Unique.Id(), schedule = Unique.Id();
                var (project, open, _) = suite.Project(RenlazaType.Incident, model);
                using (var db = new BaseContext())
                {
                    // Links the script's category to the model, which is how the created case is
                    // expected to get ModelId = model.
                    db.CategoryTypes.Add(new CategoryTypeInfo { CategoryId = category, ModelId = model, Type = RenlazaType.Incident });
                    db.SaveChanges();
                }
                var service = suite.Container.Resolve<IService>().Add(new ServiceInfo { Name = "Impresión", ProjectId = project, StateId = open });
                var mail = suite.Container.Resolve<IMail>();
                // The script supplies the project, category, service, author and status of the new
                // case, and {{Body}} puts the message body into its description.
                var script = new MailScriptInfo { Name = "Soporte", ProjectId = project, Type = RenlazaType.Incident, CategoryId = category, ServiceId = service.Id, AuthorId = suite.UserId, StatusId = open, Description = "{{Body}}" };
                mail.AddScript(script);
                string user = Setting("RENLAZA_MAIL_USER", "renlaza");
                // The configuration is tied to the script by ScriptId and to the run by
                // ScheduleId, and Run below picks it by that schedule id.
                mail.Add(new MailConfigInfo
                {
                    Name = "soporte", ServerName = "127.0.0.1", Port = int.Parse(Setting("RENLAZA_IMAP_PORT", "10143")), Protocol = MailProtocol.IMAP, Security = MailSecurity.None,
                    UserName = user, Password = Setting("RENLAZA_MAIL_PASSWORD", "renlaza"), Folder = "INBOX", ScriptId = script.Id, ScheduleId = schedule, IsActive = true, DeleteEmails = true
                });
                string subject = "Impresora " + schedule;
                Suite.Deliver(user, subject, schedule + "@example.test");

                // The module receives only the schedule id, as a string, under
                // ScheduleInfo.PARAMETER_SCHEDULE_ID.
                new CaseCreatorModule().Run(new Dictionary<string, string> { { ScheduleInfo.PARAMETER_SCHEDULE_ID, schedule.ToString() } });

                using (var db = new QUAMELIOContext())
                {
                    var item = db.ItemDWLasts.Single(x => x.Subject == subject);
                    Assert.Equal((project, model, service.Id, open, "pedro@example.test"), (item.ProjectId.Value, item.ModelId.Value, item.ServiceId.Value, item.StateId.Value, item.AuthorEmail));
                    Assert.Contains("No imprime.", item.Description);
                    // The third argument given to Deliver is expected back as the Message-ID in
                    // the inbox log of the case.
                    Assert.Equal(schedule + "@example.test", db.MailLogs.Single(x => x.ItemId == item.Id && x.Type == MailLogInfoType.Inbox).MessageId);
                }

                // This message has no Message-ID and is delivered ahead of the monitor message, so
                // the second run must get past it to create the next case.
                Suite.Deliver(user, "Sin identificador " + schedule, null);
                Thread.Sleep(1100);
                Suite.Deliver(user, "Monitor " + schedule, "monitor" + schedule + "@example.test");
                new CaseCreatorModule().Run(new Dictionary<string, string> { { ScheduleInfo.PARAMETER_SCHEDULE_ID, schedule.ToString() } });

                using (var db = new QUAMELIOContext())
                {
                    // Exactly one case for the later message shows the run went on past the
                    // message without a Message-ID.
                    Assert.Equal(1, db.ItemDWLasts.Count(x => x.Subject == "Monitor " + schedule));
                }
            }
        }
    }
}
