using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Renlaza.ASMS.Business.Rules;
using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Interfaces;
using Renlaza.ASMS.Util;
using Renlaza.CMDB.Business.Rules;
using Renlaza.CMDB.Data.Context;
using Renlaza.CMDB.Entities;
using Renlaza.CMDB.Interfaces;
using Renlaza.Common.Business.Rules;
using Renlaza.Common.Infraestructure;
using Renlaza.Common.Security;
using Renlaza.Common.Util;
using Unity;
using Xunit;
using PermissionAppInfo = Renlaza.Common.Entities.PermissionAppInfo;
using SearchConditionType = Renlaza.Common.Entities.SearchConditionType;
using SearchConditionValue = Renlaza.Common.Entities.SearchConditionValue;

namespace Renlaza.Backend.Tests.Common
{
    public class RuleEngineTests
    {
        private readonly CMDBContext context = new CMDBContext();
        private readonly IUnityContainer container = new UnityContainer();
        private readonly IRule rules;
        private readonly int model = Unique.Id(), project = Unique.Id();

        public RuleEngineTests()
        {
            // Como la fábrica: el motor de la suite con el contexto, la regla ASMS sobre él, y lo que usa BaseLineAction
            container.RegisterInstance(context);
            container.RegisterInstance<BaseContext>(context);
            container.RegisterInstance<Renlaza.Common.Interfaces.IRule>(new RuleEngine(context));
            container.RegisterType<IRule, Rule>();
            container.RegisterInstance<IHistory>(nameof(CMDBContext), container.Resolve<History>());
            container.RegisterType<IBaseLine, BaseLine>(FactoryUtil.GeInjectionConstructor<CMDBContext, BaseLine>());
            container.RegisterType<ICI, CI>(FactoryUtil.GeInjectionConstructor<CMDBContext, CI>());
            ApplicationContext.Instance = new ApplicationInstance { ApplicationContainer = container };
            Thread.CurrentPrincipal = new RenlazaPrincipal(new RenlazaIdentity(Unique.Id(), "Ana"), new List<PermissionAppInfo>());

            rules = container.Resolve<IRule>();
        }

        [Fact]
        public void Evaluate_RunsTheActionOfTheRuleWhoseConditionHolds_UntilTheRuleIsDeleted()
        {
            var rule = new RuleInfo { Name = "Línea base al cambiar", Active = 1, ProjectId = project, ModelId = model, RegType = RenlazaType.Ci, Type = RuleType.Condition };
            rules.Add(rule);
            rules.AddCondition(new SearchCondition { ParentId = rule.Id, ConditionType = SearchConditionType.Value, FieldValue = "Name", FieldType = FieldType.ShortText, OperatorId = (int)SearchConditionValue.Equals, OperatorValue = "==", Value = "srv-rule" });
            rules.AddAction(new RuleActionInfo
            {
                RuleId = rule.Id,
                TypeId = ActionType.OnChangeHistoryCIAdd,
                Params = new List<RuleParamInfo>
                {
                    new RuleParamInfo { ParamId = "actionTypeId", Value = ((int)ActionType.OnChangeHistoryCIAdd).ToString() },
                    new RuleParamInfo { ParamId = "typeId", Value = ((int)RenlazaType.CI).ToString() },
                    new RuleParamInfo { ParamId = "description", Value = "Antes del cambio" }
                }
            });
            int matching = Unique.Id(), other = Unique.Id(), later = Unique.Id();

            rules.Evaluate(new CIOpenedInfo { Id = matching, Name = "srv-rule", Type = RenlazaType.CI }, model.ToString(), project);
            rules.Evaluate(new CIOpenedInfo { Id = other, Name = "srv-other", Type = RenlazaType.CI }, model.ToString(), project);
            rules.Evaluate(new CIOpenedInfo { Id = other, Name = "srv-rule", Type = RenlazaType.CI }, model.ToString(), project + 1);
            rules.Delete(rule.Id);
            rules.Evaluate(new CIOpenedInfo { Id = later, Name = "srv-rule", Type = RenlazaType.CI }, model.ToString(), project);

            var notes = context.HistoryOpenedNotes.Where(x => x.Type == NoteType.BaseLine && new[] { matching, other, later }.Contains(x.ItemId)).ToList();
            Assert.Equal(new[] { (matching, "Antes del cambio") }, notes.Select(x => (x.ItemId, x.Description)));
        }
    }
}
