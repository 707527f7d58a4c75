using System.Collections.Generic;
using System.Linq;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Exceptions;
using Renlaza.ASMS.Interfaces;
using Renlaza.QUAMELIO.Entities;
using Unity;
using Xunit;
using CommonRule = Renlaza.Common.Entities.RuleInfo;
using CommonAction = Renlaza.Common.Entities.RuleActionInfo;
using RuleInfo = Renlaza.ASMS.Entities.RuleInfo;

namespace Renlaza.Backend.Tests.ASMS
{
    public class RuleTests
    {
        /// <summary>The suite's rule engine (Renlaza.Common), which keeps and runs the rules.</summary>
        private class SuiteRules : Renlaza.Common.Interfaces.IRule
        {
            public readonly Dictionary<int, CommonRule> Rules = new Dictionary<int, CommonRule>();
            public readonly List<CommonAction> Actions = new List<CommonAction>();
            public CommonRule Get(int id) => Rules[id];
            public void Create(CommonRule item) { item.Id = Unique.Id(); Rules[item.Id] = item; }
            public void Update(CommonRule item) => Rules[item.Id] = item;
            public void Delete(int id) => Rules.Remove(id);
            public void AddAction(CommonAction item) => Actions.Add(item);
            public void RemoveActions(int ruleId) => Actions.RemoveAll(x => x.RuleId == ruleId);
            public void Evaluate<T>(T context, string ruleType, int? projectId) { }
            public void Evaluate<T>(List<T> context, string ruleType, int? projectId) { }
        }

        private static RuleInfo NewRule(string name, int project, int model) =>
            new RuleInfo { Name = name, Active = 1, ProjectId = project, ModelId = model, RegType = RenlazaType.Incidents, Type = RuleType.Condition };

        [Fact]
        public void AddAndDelete_KeepTheRulesOfAModelNumberedInOrder_WithTheirSuiteRules()
        {
            int project = Unique.Id(), model = Unique.Id();
            var suite = new SuiteRules();
            using (var container = PlatformContainer.Create())
            {
                container.RegisterInstance<Renlaza.Common.Interfaces.IRule>(suite);
                var rules = container.Resolve<IRule>();
                var first = NewRule("Prioridad", project, model);
                var second = NewRule("Escalar", project, model);
                var third = NewRule("Cerrar", project, model);
                rules.Add(first);
                rules.Add(second);
                rules.Add(third);
                rules.Add(NewRule("Otro modelo", project, model + 1));
                Assert.Equal(new int?[] { 1, 2, 3 }, rules.List(model, project).Select(x => x.Order));
                Assert.Equal("Escalar", suite.Rules[second.CommonId.Value].Name);

                rules.Delete(first.Id);
                Assert.Equal(new[] { ("Escalar", 1), ("Cerrar", 2) }, rules.List(model, project).OrderBy(x => x.Order).Select(x => (x.Name, x.Order.Value)));
                Assert.False(suite.Rules.ContainsKey(first.CommonId.Value));
            }
        }

        [Fact]
        public void AddAction_NumbersTheRulesActions_AndHandsThemToTheSuiteRule()
        {
            int project = Unique.Id();
            var suite = new SuiteRules();
            using (var container = PlatformContainer.Create())
            {
                container.RegisterInstance<Renlaza.Common.Interfaces.IRule>(suite);
                var rules = container.Resolve<IRule>();
                var rule = NewRule("Asignar", project, Unique.Id());
                rules.Add(rule);
                foreach (var value in new[] { "1", "2" })
                {
                    rules.AddAction(new RuleActionInfo { RuleId = rule.Id, TypeId = ActionType.UpdateItem, Params = new List<RuleParamInfo> { new RuleParamInfo { ParamId = "GroupId", Value = value } } });
                }

                Assert.Equal(new[] { ("Actualizar el item", 1), ("Actualizar el item", 2) }, rules.ListActions(rule.Id).Select(x => (x.Name, x.Order.Value)));
                Assert.Equal(new[] { "1", "2" }, suite.Actions.Where(x => x.RuleId == rule.CommonId).OrderBy(x => x.Order).Select(x => x.ParameterList["GroupId"]));
            }
        }

        [Fact]
        public void CompiledMethod_RunsOnTheCase_AndABadConditionIsRefused()
        {
            using (var container = PlatformContainer.Create())
            {
                var rules = container.Resolve<IRule>();
                var item = new ItemInfo { Subject = "impresora" };

                rules.Execute(item, rules.GetMethod("context.Subject = context.Subject.ToUpper();", RenlazaType.Incidents));

                Assert.Equal("IMPRESORA", item.Subject);
                rules.ValidateConditions("context.Subject == \"IMPRESORA\"", RenlazaType.Incidents);
                Assert.Throws<ConditionException>(() => rules.ValidateConditions("context.NoSuchField == 1", RenlazaType.Incidents));
            }
        }
    }
}
