/*
 * Checks that a SendMail rule on incidents, triggered when a new case enters the rule's state,
 * sends mail through the project's configured server to the case's author and logs that mail on
 * the case as outbox. It runs against the SMTP server named in the class summary.
 */
using System.Linq;
using Renlaza.ASMS.Entities;
using Renlaza.Backend.Tests.Common;
using Renlaza.Common.Entities;
using Renlaza.QUAMELIO.Data.Context;
using Renlaza.QUAMELIO.Entities;
using Renlaza.QUAMELIO.Interfaces;
using Unity;
using Xunit;

namespace Renlaza.Backend.Tests.QUAMELIO
{
    /// <summary>Needs the SMTP server of tests/servers/smtp.sh (RENLAZA_SMTP_PORT, RENLAZA_SMTP_DIR).</summary>
    public class MailActionTests
    {
        [Fact]
        public void SendMail_MailsTheCasesAuthorThroughTheProjectsServer_AndLogsTheMailOnTheCase()
        {
            using (var suite = new Suite())
            {
                int model = Unique.Id();
                var (project, open, _) = suite.Project(RenlazaType.Incident, model);
                suite.MailServer(ApplicationCode.ServiceDesk, project);
                // The rule fires when StateId equals the open state. The subject and body are
                // templates whose {{Subject}} and {{User.Name}} placeholders are filled from the
                // case. The project id in the subject makes the message distinguishable from other
                // tests' mail.
                suite.Rule(RenlazaType.Incident, model, project, "StateId", FieldType.Numeric, open.ToString(), ActionType.SendMail,
                    ("projectId", project.ToString()), ("receiverType", "Author"), ("subject", "Caso {{Subject}} " + project), ("body", "Hola {{User.Name}}"));

                // No send call follows, so adding the case in the open state is what must trigger
                // the rule.
                var item = suite.Container.Resolve<IItems>().Add(new ItemInfo { Type = RenlazaType.Incident, Subject = "Sin red", ProjectId = project, ModelId = model, StateId = open });

                // The lookup uses the fully expanded subject, "Caso Sin red " plus the project id.
                var message = Suite.Received("Caso Sin red " + project);
                Assert.Equal(("mesa@renlaza.test", "ana@renlaza.test"), (message.From.Mailboxes.Single().Address, message.To.Mailboxes.Single().Address));
                Assert.Contains("Hola Ana", message.HtmlBody);
                using (var db = new QUAMELIOContext())
                {
                    // The outbox log row for this case must carry the delivered message's id.
                    Assert.Equal(message.MessageId, db.MailLogs.Single(x => x.ItemId == item.Id && x.Type == MailLogInfoType.Outbox).MessageId);
                }
            }
        }
    }
}
