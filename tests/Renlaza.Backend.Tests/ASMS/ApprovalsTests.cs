/*
 * Exercises the approvals module against the database: opening votings for a changed item from
 * project and model approvals, rerouting an absent user's votes, deleting votings, importing
 * approvals into another project, and mailing voters through an SMTP server. The constructor seeds
 * users, a group and a status for each instance, and the Approval helper adds the approval rules
 * the module then reads.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using MimeKit;
using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Interfaces;
using Renlaza.Backend.Tests.Common;
using Renlaza.Common.Entities;
using UserInfo = Renlaza.ASMS.Entities.UserInfo;
using Unity;
using Xunit;

namespace Renlaza.Backend.Tests.ASMS
{
    /// <summary>The mail test needs the SMTP server of tests/servers/smtp.sh running (RENLAZA_SMTP_PORT, RENLAZA_SMTP_DIR).</summary>
    public class ApprovalsTests : IDisposable
    {
        /// <summary>
        /// Port of the SMTP server; 2525 when RENLAZA_SMTP_PORT is unset.
        /// </summary>
        private static readonly int SmtpPort = int.Parse(Environment.GetEnvironmentVariable("RENLAZA_SMTP_PORT") ?? "2525");

        private readonly IUnityContainer container = AsmsContainer.Create();
        private readonly BaseContext context;
        private readonly IApprovals module;
        /// <summary>
        /// Fresh ids for each test instance keep rows from other tests out of the queries below.
        /// </summary>
        private readonly int project = Unique.Id(), item = Unique.Id(), group = Unique.Id();
        private readonly int state, ana, luis, boss, responsible;

        public ApprovalsTests()
        {
            context = container.Resolve<BaseContext>();
            // Saves each user at once so its generated Id can be returned and used as a chief or
            // group member.
            int User(string name, int? chief = null)
            {
                var user = context.Users.Add(new UserInfo { Name = name, Email = name + project + "@renlaza.test", ChiefId = chief, IsActive = true });
                context.SaveChanges();
                return user.Id;
            }
            (ana, luis, boss) = (User("ana"), User("luis"), User("jefe"));
            // The responsible's chief is boss, which is how approvals with SpecialistBossApprove
            // get boss as a voter.
            responsible = User("resp", boss);
            var status = new StatusInfo { Name = "Por aprobar", Type = RenlazaType.Change };
            context.Status.Add(status);
            context.UserGroups.Add(new UserGroupInfo { GroupId = group, UserId = ana });
            context.UserGroups.Add(new UserGroupInfo { GroupId = group, UserId = luis });
            context.SaveChanges();
            // status.Id is read only after SaveChanges, when the database has assigned it.
            state = status.Id;
            module = container.Resolve<IApprovals>();
        }

        /// <summary>
        /// xUnit builds a new instance per test, so each test gets and disposes its own container.
        /// </summary>
        public void Dispose() => container.Dispose();

        [Fact]
        public void AddbyItem_OpensAVotingForTheGroupAndTheResponsiblesBoss_AndMailsThem()
        {
            var mail = container.Resolve<IMail>();
            var server = new MailAccountInfo { Name = "Aprobaciones", Email = "mesa@renlaza.test", ServerName = "127.0.0.1", Port = SmtpPort };
            mail.AddServer(server);
            var template = new MailTemplateInfo { Name = "Aprobar " + project, Body = "Por favor apruebe", Type = RenlazaType.Change, ProjectId = project };
            mail.AddTemplate(template);
            Approval(project, null, template.Id, server.Id);
            // An inactive approval for the same project; the Single below requires that it opens
            // no second voting.
            Approval(project, null, active: 0);

            module.AddbyItem(item, state, RenlazaType.Change, project, null, new { Id = item }, null, null, responsible);

            var voting = context.ApprovalOpenedDatas.Single(x => x.ItemId == item && x.ItemType == RenlazaType.Change);
            Assert.Equal(state, voting.StatusId);
            // ana and luis come from the group, boss as the responsible's chief.
            Assert.Equal(new[] { ana, luis, boss }.OrderBy(x => x), Voters(voting.Id));
            // Waits for three mails whose subject is the template's name, one per voter.
            Assert.Equal(new[] { "ana", "jefe", "luis" }.Select(x => x + project + "@renlaza.test"), Receivers("Aprobar " + project, 3));
        }

        [Fact]
        public void AddbyItem_TakesTheModelsApprovalsToo_AndOpensNothingWithoutVoters()
        {
            int model = Unique.Id();
            Approval(null, model);
            Approval(project, null, withGroup: false);

            // The model approval opens one voting; the project approval has no group and, with no
            // responsible, no boss, so it opens none.
            module.AddbyItem(item, state, RenlazaType.Change, project, model, null, null, null, null);

            Assert.Single(context.ApprovalOpenedDatas.Where(x => x.ItemId == item));
        }

        [Fact]
        public void Route_HandsThePendingVotesOfTheAbsentUserToTheConfiguredOne()
        {
            Approval(project, null);
            module.AddbyItem(item, state, RenlazaType.Change, project, null, null, null, null, null);
            var voting = context.ApprovalOpenedDatas.Single(x => x.ItemId == item).Id;

            // ana is absent and her group's votes go to boss, so her pending vote moves while luis
            // keeps his.
            module.Route(new RoutingInfo { UserId = ana }, new List<RoutingConfigInfo> { new RoutingConfigInfo { GroupId = group, UserId = boss } });

            Assert.Equal(new[] { luis, boss }.OrderBy(x => x), Voters(voting));
        }

        [Fact]
        public void DeletebyItem_RemovesTheVotingsWithTheirVotes_AndImportedApprovalsBelongToTheNewProject()
        {
            Approval(project, null);
            module.AddbyItem(item, state, RenlazaType.Change, project, null, null, null, null, null);
            var voting = context.ApprovalOpenedDatas.Single(x => x.ItemId == item).Id;

            module.DeletebyItem(item, RenlazaType.Change);
            Assert.False(context.ApprovalOpenedDatas.Any(x => x.ItemId == item));
            // Deleting the voting also removes its per-user rows.
            Assert.Empty(Voters(voting));

            int imported = Unique.Id();
            // Copies this project's approvals into a new project id; listing that id must return
            // the copied "Cambio".
            module.ImportProject(new ProjectInfo { Id = imported, Approvals = module.ListbyProject(RenlazaType.Change, project) });
            Assert.Equal(new[] { "Cambio" }, module.ListbyProject(RenlazaType.Change, imported).Select(x => x.Name));
        }

        private void Approval(int? projectId, int? modelId, int? template = null, int? server = null, int active = 1, bool withGroup = true)
        {
            // An approval applies to a project or, with projectId null, to a model.
            var approval = new ApprovalInfo { Name = "Cambio", StatusId = state, Type = RenlazaType.Change, ProjectId = projectId, ModelId = modelId, Active = active, SpecialistBossApprove = true, TemplateId = template, ServerId = server };
            context.Approvals.Add(approval);
            // Saved first so approval.Id has a value for the group link.
            context.SaveChanges();
            if (withGroup)
            {
                context.ApprovalGroups.Add(new ApprovalGroupInfo { ApprovalId = approval.Id.Value, GroupId = group });
                context.SaveChanges();
            }
        }

        private int[] Voters(int voting)
        {
            // AsNoTracking reads the rows as now stored, not entities this context already tracks,
            // so changes made by Route or DeletebyItem show.
            return context.ApprovalOpenedDetails.AsNoTracking().Where(x => x.ResultId == voting).Select(x => x.UserId.Value).OrderBy(x => x).ToArray();
        }

        /// <summary>The receivers of the mails with the subject that reached the SMTP server.</summary>
        private static string[] Receivers(string subject, int count)
        {
            string[] receivers = null;
            // Polls up to 50 times, 100 ms apart (about 5 s), until count matching mails are in
            // Suite.Sent; Single requires one To address per mail.
            for (var tries = 0; tries < 50 && (receivers == null || receivers.Length < count); tries++)
            {
                Thread.Sleep(100);
                receivers = Directory.GetFiles(Suite.Sent).Select(x => MimeMessage.Load(x)).Where(x => x.Subject == subject)
                    .Select(x => x.To.Mailboxes.Single().Address).OrderBy(x => x).ToArray();
            }
            // Returns the last read even if short, so the assertion shows what arrived.
            return receivers;
        }
    }
}
