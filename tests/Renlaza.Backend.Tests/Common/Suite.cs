using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using MimeKit;
using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Interfaces;
using Renlaza.ASS.Factories;
using Renlaza.CMDB.Factories;
using Renlaza.Common.Infraestructure;
using Renlaza.Common.Security;
using Renlaza.Common.Util;
using Renlaza.OBVERO.Factories;
using Renlaza.QUAMELIO.Factories;
using Unity;
using ApplicationCode = Renlaza.Common.Entities.ApplicationCode;
using IRule = Renlaza.ASMS.Interfaces.IRule;
using MailAccountInfo = Renlaza.Common.Entities.MailAccountInfo;
using PermissionAppInfo = Renlaza.Common.Entities.PermissionAppInfo;
using SearchConditionType = Renlaza.Common.Entities.SearchConditionType;
using SearchConditionValue = Renlaza.Common.Entities.SearchConditionValue;

namespace Renlaza.Backend.Tests.Common
{
    /// <summary>
    /// The task service's application: its container with the parts' factories in Program.Main's order as ApplicationContext's (where the
    /// rule actions and modules resolve what they use) and a signed-in user; rules made through the platform's IRule as
    /// its editor makes them.
    /// </summary>
    public sealed class Suite : IDisposable
    {
        private readonly ApplicationInstance previous = ApplicationContext.Instance;

        public Suite()
        {
            IUnityContainer container = Registrations.Container(new OBVEROFactory(), new ASSFactory(), new CMDBFactory(), new QUAMELIOFactory());
            ApplicationContext.Instance = new ApplicationInstance { ApplicationContainer = container, AppCode = ApplicationCode.RENLAZA_SERVICE_DESK, TenantId = "tests" };
            using (var db = new BaseContext())
            {
                var user = db.Users.Add(new UserInfo { Name = "Ana", UserName = "ana" + Unique.Id(), Email = "ana@renlaza.test", IsActive = true });
                db.SaveChanges();
                UserId = user.Id;
            }
            Thread.CurrentPrincipal = new RenlazaPrincipal(new RenlazaIdentity(UserId, "ana"), new List<PermissionAppInfo>());
            Container = container.CreateChildContainer();
        }

        /// <summary>The signed-in user.</summary>
        public int UserId { get; }

        /// <summary>A scope of the application's container, as a front end or module takes one.</summary>
        public IUnityContainer Container { get; }

        /// <summary>
        /// An active rule of the record type (and model) in the project whose condition is field == value, with one action
        /// of the type and parameters (actionTypeId added).
        /// </summary>
        public RuleInfo Rule(RenlazaType type, int? model, int project, string field, FieldType fieldType, string value, ActionType action, params (string Name, string Value)[] parameters)
        {
            var rules = Container.Resolve<IRule>();
            var rule = new RuleInfo { Name = action + " " + field, Active = 1, ProjectId = project, ModelId = model, RegType = type, Type = RuleType.Condition };
            rules.Add(rule);
            rules.AddCondition(new SearchCondition { ParentId = rule.Id, ConditionType = SearchConditionType.Value, FieldValue = field, FieldType = fieldType, OperatorId = (int)SearchConditionValue.Equals, OperatorValue = "==", Value = value });
            rules.AddAction(new RuleActionInfo
            {
                RuleId = rule.Id,
                TypeId = action,
                Params = parameters.Prepend((Name: "actionTypeId", Value: ((int)action).ToString())).Select(x => new RuleParamInfo { ParamId = x.Name, Value = x.Value }).ToList()
            });
            return rule;
        }

        /// <summary>A project of the signed-in user with an initial and a final state of the record type (and model).</summary>
        public (int Project, int Open, int Closed) Project(RenlazaType type, int? model = null)
        {
            using (var db = new BaseContext())
            {
                var project = db.Projects.Add(new ProjectInfo { Name = "Mesa", Active = 1, UserId = UserId });
                db.SaveChanges();
                var open = db.Status.Add(new StatusInfo { Name = "Abierto", Type = type, ModelId = model, ProjectId = project.Id, Behavior = 1, Initial = 1 });
                var closed = db.Status.Add(new StatusInfo { Name = "Cerrado", Type = type, ModelId = model, ProjectId = project.Id, Behavior = 2, Final = 1 });
                db.SaveChanges();
                return (project.Id, open.Id, closed.Id);
            }
        }

        /// <summary>A mail server on the SMTP server of tests/servers/smtp.sh (RENLAZA_SMTP_PORT), the default of the application in the project (without one, in every project).</summary>
        public void MailServer(ApplicationCode application, int? project)
        {
            var mail = Container.Resolve<IMail>();
            var server = new MailAccountInfo { Name = "Mesa", Email = "mesa@renlaza.test", ServerName = "127.0.0.1", Port = int.Parse(Environment.GetEnvironmentVariable("RENLAZA_SMTP_PORT") ?? "2525") };
            mail.AddServer(server);
            mail.SetDefaultServer(server.Id, application, project);
        }

        /// <summary>A model (case model, article type, CI category) of the record type.</summary>
        public static int Model(RenlazaType type)
        {
            using (var db = new BaseContext())
            {
                var model = db.Models.Add(new ModelInfo { Name = type + " " + Unique.Id(), Type = type, IsActive = true });
                db.SaveChanges();
                return model.Id;
            }
        }

        /// <summary>The folder where the SMTP server of tests/servers/smtp.sh keeps each message it receives (RENLAZA_SMTP_DIR).</summary>
        public static string Sent => Path.Combine(Environment.GetEnvironmentVariable("RENLAZA_SMTP_DIR") ?? "/tmp/renlaza-smtp", "new");

        /// <summary>The message of the subject that the SMTP server of tests/servers/smtp.sh received.</summary>
        public static MimeMessage Received(string subject)
        {
            for (var tries = 0; tries < 50; tries++, Thread.Sleep(100))
            {
                var message = Directory.GetFiles(Sent).Select(x => MimeMessage.Load(x)).FirstOrDefault(x => x.Subject == subject);
                if (message != null)
                {
                    return message;
                }
            }
            throw new Xunit.Sdk.XunitException("The SMTP server did not receive '" + subject + "'");
        }

        /// <summary>
        /// A message from pedro@example.test for the account of tests/servers/mail.sh (RENLAZA_MAIL_DIR), delivered into its
        /// Maildir as a mail delivery agent does.
        /// </summary>
        public static void Deliver(string user, string subject, string messageId)
        {
            File.WriteAllText(Path.Combine(Environment.GetEnvironmentVariable("RENLAZA_MAIL_DIR") ?? "/tmp/renlaza-mail", "mail", user, "new", Guid.NewGuid().ToString("N") + ".eml"),
                "Received: from mx.example.test by mail.example.test; " + DateTime.UtcNow.ToString("r") + "\r\nFrom: pedro@example.test\r\nTo: " + user + "@example.test\r\nSubject: " + subject + "\r\n" + (messageId == null ? "" : "Message-ID: <" + messageId + ">\r\n") + "Date: " + DateTime.UtcNow.ToString("r") + "\r\n\r\nNo imprime.\r\n");
        }

        public void Dispose()
        {
            Container.Dispose();
            ApplicationContext.Instance = previous;
            Thread.CurrentPrincipal = null;
        }
    }
}
