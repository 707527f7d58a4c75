using System.Collections.Generic;
using System.Linq;
using Renlaza.ASMS.Data.Access;
using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Entities;
using Renlaza.Common.Entities;
using Unity;
using RuleActionInfo = Renlaza.Common.Entities.RuleActionInfo;
using RuleInfo = Renlaza.Common.Entities.RuleInfo;

namespace Renlaza.Backend.Tests.ASMS
{
    /// <summary>
    /// A rule in the suite's rule engine (as the platform's rule editor stores it, through ASMSFactory) for the records
    /// of a rule type (a model's id; "Service" for services) of a project: for each record whose <c>field == value</c>
    /// it runs an AlarmAction, which stores an alert with the record's id. Its alerts show which records the engine
    /// evaluated, with which values. The action resolves IAlarms from ApplicationContext's container, which the test
    /// sets up.
    /// </summary>
    internal static class AlarmRule
    {
        /// <summary>
        /// Action type id that the rule's actions point to. Add creates the type only when no type
        /// has this id, so repeated runs share one row.
        /// </summary>
        private const int Alarm = 1009;

        /// <param name="value">A C# literal, e.g. "\"Caso\"" or "4"</param>
        /// <returns>The rule's name, which its alerts' titles start with</returns>
        public static string Add(string ruleType, int project, string field, string value)
        {
            // The unique suffix lets Alerts pick out this rule's alerts from those of earlier runs
            // and other tests, because it matches on the title's start.
            string name = "Alarma" + Unique.Id();
            using (var container = AsmsContainer.Create())
            {
                var types = container.Resolve<RuleActionTypeDAO>();
                if (types.GetObject(Alarm) == null)
                {
                    types.Add(new RuleActionTypeInfo { Id = Alarm, Name = "Alarma", Class = RuleActionTypeClass.Alarm });
                }
                var engine = container.Resolve<Renlaza.Common.Interfaces.IRule>();
                // Structure names the single statement "C1", so the whole condition is field ==
                // value.
                var rule = new RuleInfo { Name = name, RuleType = ruleType, ProjectId = project, Order = 1, IsActive = true, Definition = new RuleDefinitionInfo
                {
                    Structure = "C1",
                    Statements = { new RuleStatementInfo { Id = "C1", Field = field, Operator = ComparisonOperators.Equals, Value = value, ValueType = ConditionValueType.Value } }
                } };
                engine.Create(rule);
                // rule.Id is read after Create, so Create must fill it in. The title is the name,
                // a space and the record's id, which is the shape Alerts matches.
                engine.AddAction(new RuleActionInfo { RuleId = rule.Id, Order = 1, RuleActionTypeId = Alarm,
                    ParameterList = { { "severity", "1" }, { "title", name + " {{Id}}" } } });
            }
            return name;
        }

        /// <summary>The ids of the records the rule raised an alert for, in order.</summary>
        public static List<int> Alerts(string rule)
        {
            using (var context = new BaseContext())
            {
                // The trailing space stops "Alarma12" from also matching alerts of "Alarma123".
                // Ordering by Id gives the order the alerts were stored in.
                return context.Alerts.Where(x => x.Title.StartsWith(rule + " ")).OrderBy(x => x.Id).Select(x => x.ItemId).ToList();
            }
        }
    }
}
