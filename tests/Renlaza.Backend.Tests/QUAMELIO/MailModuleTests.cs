/*
 * Checks that MailModule.Run, given a template, project, type and item id as string parameters,
 * renders the template against the SLA and mails the result to the project's owner. The template
 * and SLA are stored first through the container's services, with a calendar saved directly in
 * QUAMELIOContext.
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
    public class MailModuleTests
    {
        [Fact]
        public void Run_MailsTheTemplateAboutTheSlaToTheProjectsOwner()
        {
            using (var suite = new Suite())
            {
                var (project, open, _) = suite.Project(RenlazaType.SLA);
                suite.MailServer(ApplicationCode.RENLAZA_SERVICE_DESK, project);
                // {{Name}} resolves to the SLA's name and {{User.Name}} to the receiving user.
                // With the SLA below, the subject becomes "Acuerdo Plata <project>".
                var template = new MailTemplateInfo { Name = "Acuerdo {{Name}}", Body = "<p>{{User.Name}}: {{Name}}</p>", Type = RenlazaType.SLA, ProjectId = project };
                suite.Container.Resolve<IMail>().AddTemplate(template);
                var calendar = new CalendarInfo { Name = "Laboral" };
                // The calendar is saved on its own first because SaveChanges assigns the Id that
                // the SLA references as CalendarId.
                using (var db = new QUAMELIOContext())
                {
                    db.Calendars.Add(calendar);
                    db.SaveChanges();
                }
                var sla = new SlaInfo { Name = "Plata " + project, ProjectId = project, ContractType = RenlazaType.SLA, StateId = open, CalendarId = calendar.Id };
                suite.Container.Resolve<ISla>().Add(sla);

                // Every parameter is passed as a string, including the type as its integer value.
                new MailModule().Run(new Dictionary<string, string>
                {
                    { "templateId", template.Id.ToString() }, { "projectId", project.ToString() }, { "typeId", ((int)RenlazaType.Sla).ToString() }, { "itemId", sla.Id.ToString() }
                });

                var message = Suite.Received("Acuerdo Plata " + project);
                Assert.Equal("ana@renlaza.test", message.To.Mailboxes.Single().Address);
                // The body "<p>{{User.Name}}: {{Name}}</p>" expands to "Ana: Plata <project>".
                Assert.Contains("Ana: Plata " + project, message.HtmlBody);
            }
        }
    }
}
