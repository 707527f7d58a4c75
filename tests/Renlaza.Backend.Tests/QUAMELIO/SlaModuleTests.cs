/*
 * Checks that the scheduled SLA module mails a due finish notice and then marks it sent. The suite
 * supplies a project, an open state and a Helpdesk mail server. The test adds a mail template with
 * placeholders, a calendar and an SLA whose finish alarm is due. It runs the module once and reads
 * the message back from the test SMTP server by its subject. Last, it checks that the SLA has
 * dropped out of the pending list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Renlaza.ASMS.Entities;
using Renlaza.Backend.Tests.Common;
using Renlaza.Common.Entities;
using Renlaza.QUAMELIO.Data.Context;
using Renlaza.QUAMELIO.Entities;
using Renlaza.QUAMELIO.Interfaces;
using Renlaza.QUAMELIO.Modules;
using Unity;
using Xunit;
using IMail = Renlaza.ASMS.Interfaces.IMail;

namespace Renlaza.Backend.Tests.QUAMELIO
{
    /// <summary>Needs the SMTP server of tests/servers/smtp.sh (RENLAZA_SMTP_PORT, RENLAZA_SMTP_DIR).</summary>
    public class SlaModuleTests
    {
        [Fact]
        public void Run_MailsTheDueFinishNoticeToTheProjectsOwner_AndMarksItSent()
        {
            using (var suite = new Suite())
            {
                // Suite.Project gives the project id and the id of its open state, and the SLA is
                // created in that state.
                var (project, open, _) = suite.Project(RenlazaType.SLA);
                suite.MailServer(ApplicationCode.Helpdesk, project);
                // The template's Name becomes the mail subject and its Body the HTML body, with
                // the SLA's name and its owner's name put in the placeholders.
                var template = new MailTemplateInfo { Name = "Vence {{Name}}", Body = "<p>{{User.Name}}: revise {{Name}}</p>", Type = RenlazaType.SLA, ProjectId = project };
                suite.Container.Resolve<IMail>().AddTemplate(template);
                var calendar = new CalendarInfo { Name = "Laboral" };
                using (var db = new QUAMELIOContext())
                {
                    db.Calendars.Add(calendar);
                    db.SaveChanges();
                }
                var slas = suite.Container.Resolve<ISla>();
                // The finish date is three days ahead, inside the five-day limit, so ListPending
                // reports this SLA as due when the module runs.
                var sla = new SlaInfo { Name = "Oro " + project, ProjectId = project, ContractType = RenlazaType.SLA, StateId = open, CalendarId = calendar.Id,
                    FinishHasAlarm = true, FinishDate = DateTime.Now.AddDays(3), FinishLimitDays = 5, FinishTemplateId = template.Id };
                slas.Add(sla);

                // The module takes its parameters as strings and needs a schedule id among them.
                new SlaModule().Run(new Dictionary<string, string> { { ScheduleInfo.PARAMETER_SCHEDULE_ID, "7" } });

                // The project id in the SLA's name makes the subject unique, so a message left
                // over from an earlier run cannot match.
                var message = Suite.Received("Vence Oro " + project);
                Assert.Equal("ana@renlaza.test", message.To.Mailboxes.Single().Address);
                Assert.Contains("Ana: revise Oro " + project, message.HtmlBody);
                // The SLA stops being pending only once the module has marked its notice sent.
                Assert.DoesNotContain(slas.ListPending(DateTime.Now), x => x.Id == sla.Id);
            }
        }
    }
}
