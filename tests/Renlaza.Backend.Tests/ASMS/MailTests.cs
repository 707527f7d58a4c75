/*
 * Exercises the IMail module from a fresh ASMS container: mail servers, application and project
 * default servers, templates and sending. xUnit builds a new instance for each test, so each test
 * has its own container, context and project id. The sending test goes end to end: a template and
 * a default server become a MailInfo through GetMail, SendMail delivers it over SMTP, and Received
 * reads it back from the folder where the SMTP server writes each message.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using MimeKit;
using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Interfaces;
using Renlaza.Backend.Tests.Common;
using Renlaza.Common.Entities;
using Renlaza.Common.Util;
using Unity;
using Xunit;

namespace Renlaza.Backend.Tests.ASMS
{
    /// <summary>
    /// The sending test needs the SMTP server of tests/servers/smtp.sh running (RENLAZA_SMTP_PORT, RENLAZA_SMTP_DIR).
    /// </summary>
    public class MailTests
    {
        /// <summary>
        /// Uses port 2525 when RENLAZA_SMTP_PORT is unset. A value that isn't a number makes
        /// int.Parse throw while the type is being initialized.
        /// </summary>
        private static readonly int SmtpPort = int.Parse(Environment.GetEnvironmentVariable("RENLAZA_SMTP_PORT") ?? "2525");

        private readonly BaseContext context;
        private readonly IMail module;
        /// <summary>
        /// A new unique id per test instance, used as the project so defaults and template names
        /// don't clash with other tests or runs.
        /// </summary>
        private readonly int project = Unique.Id();

        public MailTests()
        {
            var container = AsmsContainer.Create();
            context = container.Resolve<BaseContext>();
            module = container.Resolve<IMail>();
        }

        [Fact]
        public void SendMail_DeliversTheTemplatesMail_ThroughTheProjectsDefaultServer()
        {
            var server = Server("Mesa de ayuda", SmtpPort);
            module.SetDefaultServer(server.Id, ApplicationCode.Helpdesk, project);
            var template = new MailTemplateInfo { Name = "Aviso " + project, Body = "<p>Vence el acuerdo</p>", Type = RenlazaType.SLA, ProjectId = project };
            module.AddTemplate(template);

            // GetMail combines the stored template with the helpdesk default server of this
            // project. Received later finds the message by the template name, so the test expects
            // that name to become the subject.
            var mail = module.GetMail(module.GetTemplate(template.Id), module.GetDefaultServer(ApplicationCode.Helpdesk, project));
            mail.Receiver = "ana@renlaza.test";
            // MimeKit reports MessageId without the angle brackets, so the assertion below
            // compares the bare id.
            mail.Headers.Add("Message-ID", "<" + project + "@mail.helpdesk.example>");
            module.SendMail(mail);

            // The template name contains the project id, so only this test's message matches among
            // every message the server has kept.
            var message = Received(template.Name);
            Assert.Equal("mesa@renlaza.test", message.From.Mailboxes.Single().Address);
            Assert.Equal("ana@renlaza.test", message.To.Mailboxes.Single().Address);
            Assert.Equal("<p>Vence el acuerdo</p>", message.HtmlBody.Trim());
            Assert.Equal(project + "@mail.helpdesk.example", message.MessageId);
        }

        [Fact]
        public void GetDefaultServer_TakesTheProjectsServer_ElseTheApplications_AndNoneOnceRemoved()
        {
            var general = Server("General", 1);
            var own = Server("Propio", 2);
            module.SetDefaultServer(general.Id, ApplicationCode.CMDB);

            // No project default exists yet, so the lookup falls back to the application-wide
            // default.
            Assert.Equal(general.Id, module.GetDefaultServer(ApplicationCode.CMDB, project).Id);
            module.SetDefaultServer(own.Id, ApplicationCode.CMDB, project);
            Assert.Equal(own.Id, module.GetDefaultServer(ApplicationCode.CMDB, project).Id);

            // Both defaults are removed: the lines above show that the project lookup still finds
            // the application default while one remains.
            module.RemoveDefaultServer(ApplicationCode.CMDB, project);
            module.RemoveDefaultServer(ApplicationCode.CMDB);
            Assert.Null(module.GetDefaultServer(ApplicationCode.CMDB, project));
        }

        [Fact]
        public void Servers_KeepThePasswordEncrypted_AndDeleteServerDropsItsDefaults()
        {
            var server = Server("Cifrado", 3, "clave-" + project);
            module.SetDefaultServer(server.Id, ApplicationCode.ServiceDesk, project);

            string stored = context.Settings.AsNoTracking().Single(x => x.Id == server.Id).Value;
            Assert.DoesNotContain("clave-" + project, stored);
            // This only passes if Encrypt returns the same text each time for the same password
            // and key, because its output is searched for in the stored value.
            Assert.Contains(Encryption.Encrypt("clave-" + project, "Renlaza.Backend.Tests"), stored); // App.config's EncryptionKey
            Assert.Equal("clave-" + project, module.GetServer(server.Id).Password);
            Assert.Contains(module.ListServers(), x => x.Id == server.Id && x.ServerName == "127.0.0.1");

            module.DeleteServer(server.Id);
            Assert.Null(module.GetServer(server.Id));
            Assert.Null(module.GetDefaultServer(ApplicationCode.ServiceDesk, project));
        }

        [Fact]
        public void SendMail_Fails_WhenNoServerIsGivenOrConfigured()
        {
            var mail = new MailInfo { Receiver = "ana@renlaza.test", Subject = "Sin servidor", Body = "." };

            // With no server given, and no default for the application in this fresh project, both
            // overloads are expected to throw InvalidOperationException.
            Assert.Throws<InvalidOperationException>(() => module.SendMail(mail));
            Assert.Throws<InvalidOperationException>(() => module.SendMail(mail, ApplicationCode.SurveyManager, project));
        }

        private MailAccountInfo Server(string name, int port, string password = null)
        {
            var server = new MailAccountInfo { Name = name, Email = "mesa@renlaza.test", ServerName = "127.0.0.1", Port = port, Password = password };
            module.AddServer(server);
            return server;
        }

        private static MimeMessage Received(string subject)
        {
            // Polls up to 50 times, 100 ms apart (about five seconds), loading each file as a MIME
            // message until one has the subject; otherwise the test fails.
            for (var tries = 0; tries < 50; tries++)
            {
                foreach (var file in Directory.GetFiles(Suite.Sent))
                {
                    var message = MimeMessage.Load(file);
                    if (message.Subject == subject)
                    {
                        return message;
                    }
                }
                Thread.Sleep(100);
            }
            throw new Xunit.Sdk.XunitException("The SMTP server did not receive '" + subject + "'");
        }
    }
}
