using System;
using System.Collections.Generic;
using System.Linq;
using Castle.DynamicProxy;
using Renlaza.ASMS.Business.Rules;
using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Interfaces;
using Renlaza.ASMS.Util;
using Renlaza.Common.Entities;
using UserInfo = Renlaza.ASMS.Entities.UserInfo;
using Unity;
using Xunit;

namespace Renlaza.Backend.Tests.ASMS
{
    public class ApprovalsTests : IInterceptor
    {
        private readonly BaseContext context = new BaseContext();
        private readonly IApprovals module;
        private readonly List<MailInfo> sent = new List<MailInfo>();
        private readonly Dictionary<int, UserInfo> users = new Dictionary<int, UserInfo>();
        private readonly int project = Unique.Id(), item = Unique.Id(), group = Unique.Id(), ana = Unique.Id(), luis = Unique.Id(), boss = Unique.Id(), responsible = Unique.Id();
        private readonly int state;

        public ApprovalsTests()
        {
            foreach (var id in new[] { ana, luis, boss })
            {
                users[id] = new UserInfo { Id = id, Email = "u" + id + "@renlaza.test" };
            }
            users[responsible] = new UserInfo { Id = responsible, ChiefId = boss };
            var status = new StatusInfo { Name = "Por aprobar", Type = RenlazaType.Change };
            context.Status.Add(status);
            context.UserGroups.Add(new UserGroupInfo { GroupId = group, UserId = ana });
            context.UserGroups.Add(new UserGroupInfo { GroupId = group, UserId = luis });
            context.SaveChanges();
            state = status.Id;

            var container = new UnityContainer();
            container.RegisterInstance(context);
            var proxies = new ProxyGenerator();
            container.RegisterInstance(typeof(BaseContext).Name, proxies.CreateInterfaceProxyWithoutTarget<IUser>(this));
            container.RegisterInstance(typeof(BaseContext).Name, proxies.CreateInterfaceProxyWithoutTarget<IMail>(this));
            container.RegisterType<IApprovals, Approvals>(FactoryUtil.GeInjectionConstructor<BaseContext, Approvals>());
            module = container.Resolve<IApprovals>();
        }

        [Fact]
        public void AddbyItem_OpensAVotingForTheGroupAndTheResponsiblesBoss_AndMailsThem()
        {
            Approval(project, null, template: 7);
            Approval(project, null, active: 0);

            module.AddbyItem(item, state, RenlazaType.Change, project, null, new { Id = item }, null, null, responsible);

            var voting = context.ApprovalOpenedDatas.Single(x => x.ItemId == item && x.ItemType == RenlazaType.Change);
            Assert.Equal(state, voting.StatusId);
            Assert.Equal(new[] { ana, luis, boss }.OrderBy(x => x), Voters(voting.Id));
            Assert.Equal(new[] { ana, luis, boss }.Select(x => users[x].Email).OrderBy(x => x), sent.Select(x => x.Receiver).OrderBy(x => x));
        }

        [Fact]
        public void AddbyItem_TakesTheModelsApprovalsToo_AndOpensNothingWithoutVoters()
        {
            int model = Unique.Id();
            Approval(null, model);
            Approval(project, null, withGroup: false);

            module.AddbyItem(item, state, RenlazaType.Change, project, model, null, null, null, null);

            Assert.Single(context.ApprovalOpenedDatas.Where(x => x.ItemId == item));
            Assert.Empty(sent);
        }

        [Fact]
        public void Route_HandsThePendingVotesOfTheAbsentUserToTheConfiguredOne()
        {
            Approval(project, null);
            module.AddbyItem(item, state, RenlazaType.Change, project, null, null, null, null, null);
            var voting = context.ApprovalOpenedDatas.Single(x => x.ItemId == item).Id;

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
            Assert.Empty(Voters(voting));

            int imported = Unique.Id();
            module.ImportProject(new ProjectInfo { Id = imported, Approvals = module.ListbyProject(RenlazaType.Change, project) });
            Assert.Equal(new[] { "Cambio" }, module.ListbyProject(RenlazaType.Change, imported).Select(x => x.Name));
        }

        void IInterceptor.Intercept(IInvocation invocation)
        {
            switch (invocation.Method.Name)
            {
                case "GetObject":
                    invocation.ReturnValue = users.TryGetValue((int)invocation.Arguments[0], out var user) ? user : null;
                    break;
                case "GetMail":
                    invocation.ReturnValue = new MailInfo { Subject = "Aprobar", Body = "Por favor apruebe" };
                    break;
                case "SendMail":
                    sent.Add((MailInfo)invocation.Arguments[0]);
                    break;
            }
        }

        private void Approval(int? projectId, int? modelId, int? template = null, int active = 1, bool withGroup = true)
        {
            var approval = new ApprovalInfo { Name = "Cambio", StatusId = state, Type = RenlazaType.Change, ProjectId = projectId, ModelId = modelId, Active = active, SpecialistBossApprove = true, TemplateId = template, ServerId = template };
            context.Approvals.Add(approval);
            context.SaveChanges();
            if (withGroup)
            {
                context.ApprovalGroups.Add(new ApprovalGroupInfo { ApprovalId = approval.Id.Value, GroupId = group });
                context.SaveChanges();
            }
        }

        private int[] Voters(int voting)
        {
            return context.ApprovalOpenedDetails.AsNoTracking().Where(x => x.ResultId == voting).Select(x => x.UserId.Value).OrderBy(x => x).ToArray();
        }
    }
}
