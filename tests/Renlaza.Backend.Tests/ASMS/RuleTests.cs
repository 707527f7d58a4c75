/*
 * Tests the ASMS IRule together with the engine's common IRule, each test in its own container
 * that is disposed at the end. Adding or deleting a rule keeps its model's rules numbered from 1,
 * and creates or removes the linked engine rule that CommonId points to. Actions are numbered and
 * stored on the engine side with JSON parameters. Rule text is compiled into a method that runs on
 * a case, and invalid conditions are refused.
 */
using System.Collections.Generic;
using System.Linq;
using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Exceptions;
using Renlaza.ASMS.Interfaces;
using Renlaza.QUAMELIO.Entities;
using Unity;
using Xunit;
using RuleInfo = Renlaza.ASMS.Entities.RuleInfo;

namespace Renlaza.Backend.Tests.ASMS
{
    public class RuleTests
    {
        /// <summary>
        /// An active condition rule on incidents. Callers pass unique project and model ids so that
        /// a listing sees only one test's rules.
        /// </summary>
        private static RuleInfo NewRule(string name, int project, int model) =>
            new RuleInfo { Name = name, Active = 1, ProjectId = project, ModelId = model, RegType = RenlazaType.Incidents, Type = RuleType.Condition };

        [Fact]
        public void AddAndDelete_KeepTheRulesOfAModelNumberedInOrder_WithTheirEngineRules()
        {
            int project = Unique.Id(), model = Unique.Id();
            using (var container = AsmsContainer.Create())
            {
                var engine = container.Resolve<Renlaza.Common.Interfaces.IRule>();
                var rules = container.Resolve<IRule>();
                var first = NewRule("Prioridad", project, model);
                var second = NewRule("Escalar", project, model);
                var third = NewRule("Cerrar", project, model);
                rules.Add(first);
                rules.Add(second);
                rules.Add(third);
                // Same project but the next model id, so this rule must neither appear in nor
                // shift the numbering of the listed model.
                rules.Add(NewRule("Otro modelo", project, model + 1));
                Assert.Equal(new int?[] { 1, 2, 3 }, rules.List(model, project).Select(x => x.Order));
                Assert.Equal("Escalar", engine.Get(second.CommonId.Value).Name);

                // After the first rule is deleted, the others close the gap: Escalar goes from 2
                // to 1 and Cerrar from 3 to 2. The first rule's engine rule is gone too.
                rules.Delete(first.Id);
                // Sorted here because only the numbers are asserted, not the order in which List
                // returns the rules.
                Assert.Equal(new[] { ("Escalar", 1), ("Cerrar", 2) }, rules.List(model, project).OrderBy(x => x.Order).Select(x => (x.Name, x.Order.Value)));
                Assert.Null(engine.Get(first.CommonId.Value));
            }
        }

        [Fact]
        public void AddAction_NumbersTheRulesActions_AndHandsThemToTheEngineRule()
        {
            int project = Unique.Id();
            using (var container = AsmsContainer.Create())
            {
                var rules = container.Resolve<IRule>();
                var rule = NewRule("Asignar", project, Unique.Id());
                rules.Add(rule);
                foreach (var value in new[] { "1", "2" })
                {
                    rules.AddAction(new RuleActionInfo { RuleId = rule.Id, TypeId = ActionType.UpdateItem, Params = new List<RuleParamInfo> { new RuleParamInfo { ParamId = "GroupId", Value = value } } });
                }

                // The action name comes from its type, and the orders follow the calls: 1, then 2.
                Assert.Equal(new[] { ("Actualizar el item", 1), ("Actualizar el item", 2) }, rules.ListActions(rule.Id).Select(x => (x.Name, x.Order.Value)));
                // Reads the engine table directly by the rule's CommonId. Each action's parameters
                // are one JSON object from ParamId to Value, returned in RUAC_ORDER.
                Assert.Equal(new[] { "{\"GroupId\":\"1\"}", "{\"GroupId\":\"2\"}" }, container.Resolve<BaseContext>().Database
                    .SqlQuery<string>("SELECT RUAC_PARAMETERS FROM AFW_RULES_ACTIONS WHERE RUAC_RULE_ID = @p0 ORDER BY RUAC_ORDER", rule.CommonId).ToList());
            }
        }

        [Fact]
        public void ListParams_WrittenWithToJson_ReadBackWithFromJson_KeepTheirValues()
        {
            using (var container = AsmsContainer.Create())
            {
                var rules = container.Resolve<IRule>();
                var rule = NewRule("Asunto", Unique.Id(), Unique.Id());
                rules.Add(rule);
                // The value mixes a percent sign, quotes and a backslash, so the JSON round trip
                // has to escape and unescape them.
                var action = new RuleActionInfo { RuleId = rule.Id, TypeId = ActionType.UpdateItem, Params = new List<RuleParamInfo> { new RuleParamInfo { ParamId = "Subject", Value = "50% + \"IVA\" C:\\caso" } } };
                rules.AddAction(action);

                var read = new List<RuleParamInfo>();
                // FromJson is called for its effect on read, which it fills in place.
                read.FromJson(rules.ListParams(action.Id).ToJson());
                Assert.Equal(("Subject", "50% + \"IVA\" C:\\caso"), (read.Single().ParamId, read.Single().Value));
            }
        }

        [Fact]
        public void CompiledMethod_RunsOnTheCase_AndABadConditionIsRefused()
        {
            using (var container = AsmsContainer.Create())
            {
                var rules = container.Resolve<IRule>();
                var item = new ItemInfo { Subject = "impresora" };

                // GetMethod compiles the statement for incident records, with context standing for
                // the case. Execute then runs it on item and changes its Subject.
                rules.Execute(item, rules.GetMethod("context.Subject = context.Subject.ToUpper();", RenlazaType.Incidents));

                Assert.Equal("IMPRESORA", item.Subject);
                rules.ValidateConditions("context.Subject == \"IMPRESORA\"", RenlazaType.Incidents);
                // A field the record type lacks makes validation throw ConditionException.
                Assert.Throws<ConditionException>(() => rules.ValidateConditions("context.NoSuchField == 1", RenlazaType.Incidents));
            }
        }
    }
}
