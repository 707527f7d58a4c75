/*
 * Tests that IRule.Evaluate runs a condition rule's action only for records that match its
 * condition in its project, and that it stops once the rule is deleted. The constructor points
 * ApplicationContext.Instance at a CMDB container and sets a signed-in principal. Dispose restores
 * the previous instance and clears the principal, and xUnit builds a new instance of the class for
 * each test. The effect is read from the BaseLine history notes in CMDBContext.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Renlaza.ASMS.Data.Access;
using Renlaza.ASMS.Business.Rules;
using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Interfaces;
using Renlaza.CMDB.Data.Context;
using Renlaza.CMDB.Entities;
using Renlaza.CMDB.Factories;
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
    public class RuleEngineTests : IDisposable
    {
        /// <summary>
        /// This field initializer runs before the constructor replaces Instance, so it captures the
        /// earlier instance for Dispose to restore.
        /// </summary>
        private readonly ApplicationInstance previous = ApplicationContext.Instance;
        private readonly IUnityContainer container = Registrations.Container(new CMDBFactory());
        private readonly CMDBContext context;
        private readonly IRule rules;
        /// <summary>
        /// These are unique ids with no matching rows. They only have to match between the rule and
        /// the Evaluate calls.
        /// </summary>
        private readonly int model = Unique.Id(), project = Unique.Id();

        public RuleEngineTests()
        {
            // El motor de la suite tras la regla ASMS, como en el servicio de tareas; BaseLineAction usa el contenedor de la aplicación
            ApplicationContext.Instance = new ApplicationInstance { ApplicationContainer = container };
            context = container.Resolve<CMDBContext>();
            Thread.CurrentPrincipal = new RenlazaPrincipal(new RenlazaIdentity(Unique.Id(), "Ana"), new List<PermissionAppInfo>());

            rules = container.Resolve<IRule>();
        }

        public void Dispose()
        {
            Thread.CurrentPrincipal = null;
            container.Dispose();
            ApplicationContext.Instance = previous;
        }

        [Fact]
        public void Evaluate_RunsTheActionOfTheRuleWhoseConditionHolds_UntilTheRuleIsDeleted()
        {
            var rule = new RuleInfo { Name = "Línea base al cambiar", Active = 1, ProjectId = project, ModelId = model, RegType = RenlazaType.Ci, Type = RuleType.Condition };
            rules.Add(rule);
            // The rule's single condition is that the record's Name equals "srv-rule".
            rules.AddCondition(new SearchCondition { ParentId = rule.Id, ConditionType = SearchConditionType.Value, FieldValue = "Name", FieldType = FieldType.ShortText, OperatorId = (int)SearchConditionValue.Equals, OperatorValue = "==", Value = "srv-rule" });
            // The action type is repeated as the actionTypeId parameter, the same way Suite.Rule
            // prepends it.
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

            // The name and project match, so this is the only call expected to write a note.
            rules.Evaluate(new CIOpenedInfo { Id = matching, Name = "srv-rule", Type = RenlazaType.CI }, model.ToString(), project);
            // The name differs, so no note.
            rules.Evaluate(new CIOpenedInfo { Id = other, Name = "srv-other", Type = RenlazaType.CI }, model.ToString(), project);
            // The name matches but the project is project + 1, so no note. It reuses other's id so
            // that a note here would also fail the assertion.
            rules.Evaluate(new CIOpenedInfo { Id = other, Name = "srv-rule", Type = RenlazaType.CI }, model.ToString(), project + 1);
            rules.Delete(rule.Id);
            // Runs after the rule is deleted, so no note should be written for later.
            rules.Evaluate(new CIOpenedInfo { Id = later, Name = "srv-rule", Type = RenlazaType.CI }, model.ToString(), project);

            // Filtering by the three ids ignores notes that other tests write.
            var notes = context.HistoryOpenedNotes.Where(x => x.Type == NoteType.BaseLine && new[] { matching, other, later }.Contains(x.ItemId)).ToList();
            // Exactly one note is expected, for matching, and its description is the description
            // parameter of the action.
            Assert.Equal(new[] { (matching, "Antes del cambio") }, notes.Select(x => (x.ItemId, x.Description)));
        }
    }
}
