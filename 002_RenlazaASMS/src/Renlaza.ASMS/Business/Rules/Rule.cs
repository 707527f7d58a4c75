/*
 * Implements the rule service. Rules, with their conditions, actions and action parameters, are
 * kept in the ASMS tables through lazily created DAOs, and a linked copy is mirrored into the
 * common rule module through the rule's CommonId. Each public method that writes data opens a
 * transaction on the shared BaseContext, does its DAO work, and then calls a private sync helper
 * (the *Common, UpdateActionClause or UpdateConditionsClause methods) to push the change to the
 * common rule. It commits only if every step succeeds; otherwise it rolls back and rethrows the
 * original exception. The rule's Condition field is a structure string of C<id> placeholders
 * joined by && and ||, which UpdateConditionsClause expands into compilable Text and a readable
 * Label.
 */
using System;
using System.Collections.Generic;
using Renlaza.ASMS.Data.Access;
using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Exceptions;
using Renlaza.ASMS.Interfaces;
using Renlaza.ASMS.Util;
using Renlaza.Common.Exceptions;
using Renlaza.Common.Interfaces;
using System.Linq;
using System.Linq.Expressions;
using Convert = System.Convert;

namespace Renlaza.ASMS.Business.Rules
{

    /// <summary>
    /// Gestiona las operaciones relacionadas con reglas.
    /// </summary>
    /// <seealso cref="Renlaza.ASMS.Interfaces.IRule" />
    public class Rule : Interfaces.IRule
    {
        /// <summary>
        /// Database context shared with the DAOs; its Database.BeginTransaction opens the
        /// transaction that each writing method commits or rolls back.
        /// </summary>
        private readonly BaseContext context;
        /// <summary>
        /// Each DAO and the common module are wrapped in Lazy, so none is created until the
        /// matching property below is first read.
        /// </summary>
        private readonly Lazy<RuleDAO> lazyModuleRule;
        private readonly Lazy<RuleActionDAO> lazyModuleAction;
        private readonly Lazy<RuleParamDAO> lazyModuleParam;
        private readonly Lazy<RuleConditionDAO> lazyModuleCondition;
        private readonly Lazy<RuleActionTypeDAO> lazyModuleActionType;
        private readonly Lazy<Common.Interfaces.IRule> lazyModuleCommon;

        /// <summary>
        /// Reading any of these properties forces creation of the underlying Lazy value on first
        /// use; later reads return the same instance.
        /// </summary>
        private RuleDAO moduleRule => lazyModuleRule.Value;
        private RuleActionDAO moduleAction => lazyModuleAction.Value;
        private RuleParamDAO moduleParam => lazyModuleParam.Value;
        private RuleConditionDAO moduleCondition => lazyModuleCondition.Value;
        private RuleActionTypeDAO moduleActionType => lazyModuleActionType.Value;

        // Moddule Common
        private Common.Interfaces.IRule moduleCommon => lazyModuleCommon.Value;

        /// <summary>
        /// Inicializa una nueva instancia de la clase <see cref="Rule" />.
        /// </summary>
        /// <param name="_context">Parámetro que contine el contexto de base de datos.</param>
        /// <param name="_lazyModuleRule">The lazy module rule.</param>
        /// <param name="_lazyModuleAction">The lazy module action.</param>
        /// <param name="_lazyModuleParam">The lazy module Param.</param>
        /// <param name="_lazyModuleCondition">The lazy module condition.</param>
        /// <param name="_lazyModuleActionType">Type of the lazy module action.</param>
        /// <param name="_lazyModuleCommon">The lazy module common.</param>
        public Rule(BaseContext _context,
            Lazy<RuleDAO> _lazyModuleRule,
            Lazy<RuleActionDAO> _lazyModuleAction,
            Lazy<RuleParamDAO> _lazyModuleParam,
            Lazy<RuleConditionDAO> _lazyModuleCondition,
            Lazy<RuleActionTypeDAO> _lazyModuleActionType,
            Lazy<Common.Interfaces.IRule> _lazyModuleCommon)
        {
            // Only stores the context and the Lazy wrappers; no DAO is built here.
            context = _context;
            lazyModuleRule = _lazyModuleRule;
            lazyModuleAction = _lazyModuleAction;
            lazyModuleParam = _lazyModuleParam;
            lazyModuleCondition = _lazyModuleCondition;
            lazyModuleActionType = _lazyModuleActionType;
            lazyModuleCommon = _lazyModuleCommon;
        }

        /// <summary>
        /// Lists the specified project identifier.
        /// </summary>
        /// <param name="projectId">The project identifier.</param>
        /// <returns>Listado de reglas</returns>
        [ExceptionCallHandler(policy: PolicyType.WCFClient)]
        public List<RuleInfo> List(int projectId)
        {
            // Returns the DAO's project listing as is, with no sorting, unlike the overloads that
            // take a type or model.
            return moduleRule.List(projectId);
        }

        /// <summary>
        /// Lists the specified type.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="projectId">Identificador de proyecto</param>
        /// <returns>Listado de reglas</returns>
        [ExceptionCallHandler(policy: PolicyType.WCFClient)]
        public List<RuleInfo> List(RenlazaType type, int projectId)
        {
            // The result is sorted ascending by Order, so callers get rules in the order used by
            // UpdateOrder and Add.
            return moduleRule.List(type, projectId).OrderBy(x => x.Order).ToList();
        }

        /// <summary>
        /// Lists this instance.
        /// </summary>
        /// <returns>
        /// Listado de reglas
        /// </returns>
        [ExceptionCallHandler(policy: PolicyType.WCFClient)]
        public List<RuleInfo> List()
        {
            // The cast picks the expression-taking List overload for the null argument, which a
            // bare null could not choose between overloads.
            return moduleRule.List((Expression<Func<RuleInfo, bool>>)null);
        }

        /// <summary>
        /// Listbies the model.
        /// </summary>
        /// <param name="modelId">The model identifier.</param>
        /// <returns>Listado de reglas asociadas a un modelo</returns>
        [ExceptionCallHandler(policy: PolicyType.WCFClient)]
        public List<RuleInfo> ListbyModel(int modelId)
        {
            // Passes straight to the rule DAO; there is no ordering or filtering here.
            return moduleRule.ListbyModel(modelId);
        }


        /// <summary>
        /// Lists the specified type.
        /// </summary>
        /// <param name="modelId">The model identifier.</param>
        /// <param name="projectId">The project identifier.</param>
        /// <returns>Listado de reglas</returns>
        [ExceptionCallHandler(policy: PolicyType.WCFClient)]
        [System.Security.Permissions.PrincipalPermission(System.Security.Permissions.SecurityAction.Demand, Role = "Rules.List")]
        public List<RuleInfo> List(int modelId, int projectId)
        {
            // Sorted by Order, like the type overload; PrincipalPermission demands that the
            // current principal be in the Rules.List role and throws a SecurityException
            // otherwise.
            return moduleRule.List(modelId, projectId).OrderBy(x => x.Order).ToList();
        }

        #region Action
        /// <summary>
        /// Lists the actions.
        /// </summary>
        /// <param name="ruleId">The rule identifier.</param>
        /// <returns>Listado de acciones de una regla</returns>
        [ExceptionCallHandler(policy: PolicyType.WCFClient)]
        public List<RuleActionInfo> ListActions(int ruleId)
        {
            // Returns the rule's actions exactly as the action DAO lists them, without their
            // parameters.
            return moduleAction.ListbyRule(ruleId);
        }

        /// <summary>
        /// Gets the action.
        /// </summary>
        /// <param name="actionId">The action identifier.</param>
        /// <returns>Información de una acción</returns>
        [ExceptionCallHandler(policy: PolicyType.WCFClient)]
        public RuleActionInfo GetAction(int actionId)
        {
            // Passes the action id straight to the DAO; no parameters are loaded here.
            return moduleAction.GetObject(actionId);
        }

        /// <summary>
        /// Deletes the action.
        /// </summary>
        /// <param name="actionId">The action identifier.</param>
        [ExceptionCallHandler(policy: PolicyType.WCFClient)]
        public void DeleteAction(int actionId)
        {
            // The parameters, the action row, the reordering of the remaining actions and the
            // common sync all share one transaction.
            using (var transaction = context.Database.BeginTransaction())
            {
                try
                {
                    // The action is loaded first because its RuleId and Order are needed after it
                    // is deleted.
                    var deleted = moduleAction.GetObject(actionId);

                    // Parameters are removed before their action.
                    moduleParam.DeletebyAction(actionId);
                    moduleAction.Delete(deleted);

                    // Closes the gap in the ordering: for a rule with actions ordered 1 to 4,
                    // deleting order 2 turns orders 3 and 4 into 2 and 3.
                    moduleAction.List(x => x.RuleId == deleted.RuleId && x.Order > deleted.Order).ForEach(x => x.Order--);

                    // Rebuilds the common rule's action list from what is left for this rule.
                    UpdateActionClause(deleted.RuleId);

                    transaction.Commit();
                }
                catch (Exception e)
                {
                    transaction.Rollback();
                    // A bare throw keeps the original stack trace after the rollback.
                    throw;
                }
            }
        }
        #endregion

        #region conditions

        /// <summary>
        /// Deletes the condition.
        /// </summary>
        /// <param name="conditionId">The condition identifier.</param>
        /// <returns>Condición plana generada</returns>
        [ExceptionCallHandler(policy: PolicyType.WCFClient)]
        public string DeleteCondition(int conditionId)
        {
            // Stays empty when the condition is not found or has no ParentId, and that empty value
            // is returned.
            var clause = string.Empty;
            using (var transaction = context.Database.BeginTransaction())
            {
                try
                {
                    // Unlike DeleteAction, a missing condition is tolerated: nothing is deleted,
                    // but the transaction still commits.
                    var deleted = moduleCondition.GetObject(conditionId);

                    if (deleted != null)
                    {
                        // The condition's ParentId holds the id of the owning rule, so a condition
                        // without one is left untouched.
                        if (deleted.ParentId.HasValue)
                        {
                            moduleCondition.Delete(deleted);

                            // The rule is read by the condition's ParentId, the same link
                            // AddCondition and UpdateCondition use.
                            var rule = moduleRule.GetObject(deleted.ParentId.Value);
                            // Removes the condition's C<id> node from the rule's structure string
                            // so the placeholder no longer appears in the rebuilt clause.
                            rule.Condition = ContiotionsTree.DeleteNode(deleted.Id, rule.Condition);

                            // Regenerates Text, Label and the compiled assembly, and pushes the
                            // statements to the common rule, before the rule row is saved.
                            UpdateConditionsClause(rule);
                            moduleRule.Update(rule);
                            // The expanded clause is returned so the caller can show the new
                            // condition text.
                            clause = rule.Text;
                        }
                    }

                    transaction.Commit();
                }
                catch (Exception e)
                {
                    transaction.Rollback();
                    throw;
                }
            }
            return clause;
        }

        /// <summary>
        /// Elimina una regla.
        /// </summary>
        /// <param name="ruleId">Identificador de la regla</param>
        [ExceptionCallHandler(policy: PolicyType.WCFClient)]
        [System.Security.Permissions.PrincipalPermission(System.Security.Permissions.SecurityAction.Demand, Role = "Rules.Delete")]
        public void Delete(int ruleId)
        {
            // The common copy, the child rows, the rule and the reordering of sibling rules are
            // all done in one transaction.
            using (var transaction = context.Database.BeginTransaction())
            {
                try
                {
                    var oldItem = moduleRule.GetObject(ruleId);

                    if (oldItem != null)
                    {
                        // The common rule is removed first, while the loaded rule still carries
                        // its CommonId.
                        DeleteCommon(oldItem);

                        // Conditions, parameters and actions are deleted by rule id before the
                        // rule row itself.
                        moduleCondition.DeletebyRule(ruleId);
                        moduleParam.DeletebyRule(ruleId);
                        moduleAction.DeletebyRule(ruleId);
                        moduleRule.Delete(oldItem);

                        // Siblings are the rules with the same RegType, ProjectId and ModelId;
                        // those after the deleted one move down by one, e.g. orders 4 and 5 become
                        // 3 and 4 after deleting order 3. Each is then saved through the private
                        // UpdateOrder so its common copy gets the new order too.
                        var affecteds = moduleRule.List(x => x.RegType == oldItem.RegType && x.ProjectId == oldItem.ProjectId
                        && x.ModelId == oldItem.ModelId && x.Order > oldItem.Order);

                        // Actualiza las reglas superiores a la eliminada.
                        affecteds.ForEach(x => x.Order--);

                        // Actuaiza la reglas afectadas
                        affecteds.ForEach(x => UpdateOrder(x));
                    }

                    transaction.Commit();
                }
                catch (Exception e)
                {
                    transaction.Rollback();
                    throw;
                }
            }
        }

        #endregion

        #region rule actions

        /// <summary>
        /// Lists the action types.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <returns>Listado de acciones de una regla por tipo</returns>
        [ExceptionCallHandler(policy: PolicyType.WCFClient)]
        public List<RuleActionTypeInfo> ListActionTypes(RenlazaType type)
        {
            // Returns the action types the DAO lists for the given type.
            return moduleActionType.ListbyType(type);
        }
        #endregion

        #region Conditions

        /// <summary>
        /// Listas the conditions.
        /// </summary>
        /// <param name="ruleId">The rule identifier.</param>
        /// <returns>Listado de condiciones de regla</returns>
        [ExceptionCallHandler(policy: PolicyType.WCFClient)]
        public List<SearchCondition> ListConditions(int ruleId)
        {
            // Each stored condition is cast to SearchCondition before the tree conversion.
            var list = moduleCondition.ListbyRule(ruleId)
                       .Select(x => (SearchCondition)x).ToList();

            var rule = moduleRule.GetObject(ruleId);

            if (rule != null)
            {
                // Only when the rule exists is the flat list rearranged by ContiotionsTree against
                // the rule's Condition structure; otherwise the plain DAO list is returned.
                list = ContiotionsTree.ConvertList(list, rule.Condition);
            }

            return list;
        }

        #endregion

        /// <summary>
        /// Lists the specified rule identifier.
        /// </summary>
        /// <param name="id">The rule identifier.</param>
        /// <returns>Información de una regla</returns>
        [ExceptionCallHandler(policy: PolicyType.WCFClient)]
        [System.Security.Permissions.PrincipalPermission(System.Security.Permissions.SecurityAction.Demand, Role = "Rules.GetObject")]
        public RuleInfo GetObject(int id)
        {
            // Requires the Rules.GetObject role through PrincipalPermission.
            return moduleRule.GetObject(id);
        }

        /// <summary>
        /// Lists the actions params.
        /// </summary>
        /// <param name="actionId">The action identifier.</param>
        /// <returns>Listado de parametros de una acción</returns>
        [ExceptionCallHandler(policy: PolicyType.WCFClient)]
        public List<RuleParamInfo> ListParams(int actionId)
        {
            // Returns the parameters of one action; UpdateActionClause uses the same call to
            // attach Params to each action.
            return moduleParam.ListbyAction(actionId);
        }

        /// <summary>
        /// Updates the specified item.
        /// </summary>
        /// <param name="item">The item.</param>
        [ExceptionCallHandler(policy: PolicyType.WCFClient)]
        [System.Security.Permissions.PrincipalPermission(System.Security.Permissions.SecurityAction.Demand, Role = "Rules.Update")]
        public void Update(RuleInfo item)
        {
            using (var transaction = context.Database.BeginTransaction())
            {
                try
                {
                    // One timestamp is taken so Modified reflects the start of the update.
                    var now = DateTime.Now;

                    // Only selected fields are copied onto the stored rule; a missing rule makes
                    // the first assignment throw, and the transaction is then rolled back.
                    var oldItem = moduleRule.GetObject(item.Id);
                    oldItem.Modified = now;
                    oldItem.Name = item.Name;
                    oldItem.Description = item.Description;
                    oldItem.Active = item.Active;
                    oldItem.Type = item.Type;

                    // Text is taken from the caller only for code rules, and the clause step then
                    // only compiles that text; for other types Text is left as stored.
                    if (item.Type == RuleType.Code)
                    {
                        oldItem.Text = item.Text;
                        UpdateConditionsClause(oldItem);
                    }

                    // The ASMS row is saved before the common copy receives the new Name and
                    // Active flag.
                    moduleRule.Update(oldItem);
                    UpdateCommon(oldItem);

                    transaction.Commit();
                }
                catch (Exception e)
                {
                    transaction.Rollback();
                    throw;
                }
            }
        }

        /// <summary>
        /// Adds the specified item.
        /// </summary>
        /// <param name="item">The item.</param>
        [ExceptionCallHandler(policy: PolicyType.WCFClient)]
        [System.Security.Permissions.PrincipalPermission(System.Security.Permissions.SecurityAction.Demand, Role = "Rules.Add")]
        public void Add(RuleInfo item)
        {
            using (var transaction = context.Database.BeginTransaction())
            {
                try
                {
                    // Both timestamps share one value. Order is set to one more than the DAO's
                    // GetOrder for the RegType, ProjectId and ModelId group; RegType.Value throws
                    // if RegType is null.
                    var now = DateTime.Now;
                    item.Inserted = now;
                    item.Modified = now;

                    // Order
                    item.Order = moduleRule.GetOrder(item.RegType.Value, item.ProjectId, item.ModelId) + 1; // Calculates the order

                    // Crea la regla una nueva regla en el common
                    item.CommonId = CreateCommon(item);

                    // Crea el registro de regla en ASMS.
                    moduleRule.Add(item);

                    // CommonId is obtained from CreateCommon before moduleRule.Add, so the ASMS
                    // row is saved already linked to its common copy.
                    transaction.Commit();
                }
                catch (Exception e)
                {
                    transaction.Rollback();
                    throw;
                }
            }
        }

        /// <summary>
        /// Builds a new common rule from the ASMS rule, creates it, and returns the Id read from
        /// the common rule after Create.
        /// </summary>
        private int CreateCommon(RuleInfo item)
        {
            var commonRule = new Common.Entities.RuleInfo();

            // The common rule's context is derived from RegType through RuleCompiler.
            commonRule.RuleContextId = (int)RuleCompiler.GetContextId(item.RegType);
            commonRule.ProjectId = item.ProjectId;
            commonRule.Name = item.Name;
            // RuleType holds the model id as text when ModelId is set, and the RegType name
            // otherwise; e.g. ModelId 7 gives "7".
            commonRule.RuleType = item.ModelId?.ToString() ?? item.RegType.ToString();
            commonRule.Order = item.Order;
            // Active is an integer flag here: only the value 1 maps to true, and any other value
            // maps to false.
            commonRule.IsActive = item.Active == 1 ? true : false;
            commonRule.Definition = new Renlaza.Common.Entities.RuleDefinitionInfo();
            // The definition starts with an empty structure; UpdateConditionsCommon later replaces
            // it with statements and the real structure.
            commonRule.Definition.Structure = "";

            moduleCommon.Create(commonRule);

            // Add stores this id in CommonId, which links later syncs to this common rule.
            return commonRule.Id;
        }

        /// <summary>
        /// Syncs only Name and the active flag to the common rule; order and conditions are synced
        /// by other helpers.
        /// </summary>
        private void UpdateCommon(RuleInfo item)
        {
            // Rules without a CommonId, or whose common rule Get returns null, are skipped without
            // error.
            if (item.CommonId.HasValue)
            {
                var commonRule = moduleCommon.Get(item.CommonId.Value);

                if (commonRule != null)
                {
                    commonRule.Name = item.Name;
                    commonRule.IsActive = item.Active == 1 ? true : false;

                    moduleCommon.Update(commonRule);
                }
            }
        }

        /// <summary>
        /// Deletes the common rule by id when a link exists; without a CommonId nothing happens.
        /// </summary>
        private void DeleteCommon(RuleInfo item)
        {
            if (item.CommonId.HasValue)
            {
                moduleCommon.Delete(item.CommonId.Value);
            }
        }

        /// <summary>
        /// Updates the action.
        /// </summary>
        /// <param name="item">The item.</param>
        [ExceptionCallHandler(policy: PolicyType.WCFClient)]
        public void UpdateAction(RuleActionInfo item)
        {
            // Replaces the action's parameter set and then resyncs the rule's actions to the
            // common rule, all in one transaction.
            using (var transaction = context.Database.BeginTransaction())
            {
                try
                {
                    // All stored parameters of the action are removed and the incoming Params are
                    // added in their place, so a parameter left out of item.Params is gone
                    // afterwards.
                    moduleParam.DeletebyAction(item.Id);

                    foreach (var param in item.Params)
                    {
                        moduleParam.Add(param);
                    }

                    // Uses item.RuleId to rebuild the whole common action list of that rule.
                    UpdateActionClause(item.RuleId);
                    transaction.Commit();
                }
                catch (Exception e)
                {
                    transaction.Rollback();
                    throw;
                }
            }
        }

        /// <summary>
        /// Actualiza el orden de las acciones.
        /// </summary>
        /// <param name="actionId">The action identifier.</param>
        /// <param name="order">The order.</param>
        [ExceptionCallHandler(policy: PolicyType.WCFClient)]
        public void UpdateActionOrder(int actionId, int order)
        {
            // Moves one action to a new position within its rule and shifts the actions in between
            // so the orders stay contiguous.
            using (var transaction = context.Database.BeginTransaction())
            {
                try
                {
                    var item = moduleAction.GetObject(actionId);
                    // Moving up from 5 to 2: actions at orders 2 to 4 become 3 to 5. Moving down
                    // from 2 to 5: actions at orders 3 to 5 become 2 to 4. When the order is
                    // unchanged, no other action is touched.
                    if (item.Order > order)
                    {
                        // The range is half open: [order, item.Order).
                        moduleAction.List(x => x.RuleId == item.RuleId && x.Order < item.Order && x.Order >= order).ForEach(x => x.Order++);
                    }
                    else if (item.Order < order)
                    {
                        // The range is (item.Order, order].
                        moduleAction.List(x => x.RuleId == item.RuleId && x.Order > item.Order && x.Order <= order).ForEach(x => x.Order--);
                    }

                    // Only the moved action gets an explicit Update call here.
                    item.Order = order;
                    moduleAction.Update(item);
                    // The common rule receives the new action order through a full rebuild of its
                    // action list.
                    UpdateActionClause(item.RuleId);

                    transaction.Commit();
                }
                catch (Exception e)
                {
                    transaction.Rollback();
                    throw;
                }
            }
        }

        /// <summary>
        /// Updates the condition.
        /// </summary>
        /// <param name="condition">The condition.</param>
        /// <returns>Condiciones de una regla</returns>
        [ExceptionCallHandler(policy: PolicyType.WCFClient)]
        public string UpdateCondition(SearchCondition condition)
        {
            // Stays empty if the owning rule is not found.
            var clause = string.Empty;

            using (var transaction = context.Database.BeginTransaction())
            {
                try
                {
                    // condition.ParentId must be set; it is the owning rule's id, and a null value
                    // throws here, inside the try, so the transaction is rolled back.
                    var rule = moduleRule.GetObject(condition.ParentId.Value);

                    if (rule != null)
                    {
                        // And and Or entries are connectors, not stored conditions: they change
                        // the operator between the left and right condition ids in the structure
                        // string.
                        if (condition.TableId == SearchConditionTable.And)
                        {
                            rule.Condition = ContiotionsTree.UpdateConnector(condition.LeftConditionId.Value, condition.RightConditionId.Value, "&&", rule.Condition);
                        }
                        else if (condition.TableId == SearchConditionTable.Or)
                        {
                            rule.Condition = ContiotionsTree.UpdateConnector(condition.LeftConditionId.Value, condition.RightConditionId.Value, "||", rule.Condition);
                        }
                        else
                        {
                            // A leaf condition is saved with its context name set to "context",
                            // the same value UpdateConditionsClause assigns before expanding text.
                            condition.ContextName = "context";
                            moduleCondition.Update(new RuleConditionInfo(condition));
                        }

                        // Actualiza la condición.
                        UpdateConditionsClause(rule);

                        // The rule is saved after the clause is rebuilt, so Text, Label and
                        // Assembly match the new tree.
                        moduleRule.Update(rule);
                        clause = rule.Text;
                    }

                    transaction.Commit();
                }
                catch (Exception e)
                {
                    transaction.Rollback();
                    throw;
                }
            }
            return clause;
        }

        /// <summary>
        /// Actualiza la clausula de una condición.
        /// </summary>
        /// <param name="item">The item.</param>
        private void UpdateConditionsClause(RuleInfo item)
        {
            // Only condition rules expand placeholders; code rules keep their own Text and go
            // straight to compilation.
            if (item.Type == RuleType.Condition)
            {
                // The rule's conditions are loaded by rule id, and this same list is later sent to
                // the common rule.
                var list = moduleCondition.ListbyRule(item.Id);

                item.Text = item.Condition;
                item.Label = item.Condition;

                // Replacing by descending Id keeps longer ids from being damaged: with "C1 &&
                // C12", C12 is replaced first, otherwise replacing "C1" would leave the text of
                // condition 1 followed by "2".
                foreach (var condition in list.OrderByDescending(x => x.Id))
                {
                    condition.ContextName = "context";
                    item.Text = item.Text.Replace("C" + condition.Id, condition.Text);
                    item.Label = item.Label.Replace("C" + condition.Id, condition.Label);
                }

                // Only the Label gets the word forms; Text keeps && and || so it still compiles.
                item.Label = item.Label.Replace("&&", "And");
                item.Label = item.Label.Replace("||", "Or");

                // The common definition is rebuilt from the same condition list and structure
                // string.
                UpdateConditionsCommon(item, list);
            }

            // Compilation needs RegType to choose the context type; without it, Assembly is left
            // unchanged.
            if (item.RegType.HasValue)
            {
                var contextType = RuleCompiler.GetContext(item.RegType.Value).GetType();
                // The compiled result is stored on the rule, so a compile error throws here and
                // the caller's transaction rolls back.
                item.Assembly = RuleCompiler.Compile(item.Text, contextType);
            }
        }

        /// <summary>
        /// Actualiza la condición.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <param name="text">The text.</param>
        /// <returns>Condicion generada</returns>
        [ExceptionCallHandler(policy: PolicyType.WCFClient)]
        public string UpdateConditions(int id, string text)
        {
            // Stays empty if the transaction fails; the exception is rethrown in that case.
            var result = string.Empty;
            using (var transaction = context.Database.BeginTransaction())
            {
                try
                {
                    var item = moduleRule.GetObject(id);
                    // The caller's text goes through ContiotionsTree.Validate, and the value it
                    // returns becomes the rule's structure string.
                    item.Condition = ContiotionsTree.Validate(text);

                    UpdateConditionsClause(item);
                    moduleRule.Update(item);

                    // Returns the stored structure string, not the expanded Text.
                    result = item.Condition;

                    transaction.Commit();
                }
                catch (Exception e)
                {
                    transaction.Rollback();
                    throw;
                }
            }
            return result;
        }

        /// <summary>
        /// Updates the conditions common.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="list">The list.</param>
        private void UpdateConditionsCommon(RuleInfo item, List<RuleConditionInfo> list)
        {
            // Skips rules without a link and common rules that Get cannot find.
            if (item.CommonId.HasValue)
            {
                var commonRule = moduleCommon.Get(item.CommonId.Value);

                if (commonRule != null)
                {
                    // A fresh definition replaces the old one, so statements from removed
                    // conditions do not remain.
                    commonRule.Definition = new Renlaza.Common.Entities.RuleDefinitionInfo();

                    foreach (var condition in list)
                    {
                        var statement = condition.GetStatement();
                        commonRule.Definition.Statements.Add(statement);
                    }

                    // The structure string with C<id> placeholders is sent as is, alongside one
                    // statement per condition.
                    commonRule.Definition.Structure = item.Condition;

                    // A TargetInvocationException from the common update is turned into a
                    // ConditionException that keeps the original as its inner exception; other
                    // exceptions pass through unchanged.
                    try
                    {
                        moduleCommon.Update(commonRule);
                    }
                    catch (System.Reflection.TargetInvocationException e)
                    {
                        throw new ConditionException(string.Empty, e);
                    }
                }
            }
        }

        /// <summary>
        /// Adds the condition.
        /// </summary>
        /// <param name="condition">The condition.</param>
        /// <param name="parentId">Identificador del padre</param>
        /// <param name="connector">Conector lógico de la condición</param>
        /// <returns>Condición</returns>
        [ExceptionCallHandler(policy: PolicyType.WCFClient)]
        public string AddCondition(SearchCondition condition, int? parentId = null, string connector = null)
        {
            // Stays empty when the new condition does not receive an id greater than zero.
            var clause = string.Empty;
            using (var transaction = context.Database.BeginTransaction())
            {
                try
                {
                    // The incoming SearchCondition is converted to a RuleConditionInfo before it
                    // is stored.
                    var item = new RuleConditionInfo(condition);

                    moduleCondition.Add(item);

                    // The tree is only updated when Add produced a positive Id, since that Id
                    // becomes the new C<id> placeholder.
                    if (item.Id > 0)
                    {
                        // condition.ParentId names the owning rule; a null value throws here and
                        // the transaction is rolled back.
                        var rule = moduleRule.GetObject(condition.ParentId.Value);
                        // parentId and connector say where the new node joins the existing
                        // structure and with which operator.
                        rule.Condition = ContiotionsTree.AddNode(item.Id, parentId, connector, rule.Condition);

                        UpdateConditionsClause(rule);
                        moduleRule.Update(rule);
                        clause = rule.Text;
                    }

                    transaction.Commit();
                }
                catch (Exception e)
                {
                    transaction.Rollback();
                    throw;
                }
            }

            return clause;
        }

        /// <summary>
        /// Adds the action.
        /// </summary>
        /// <param name="item">The item.</param>
        [ExceptionCallHandler(policy: PolicyType.WCFClient)]
        public void AddAction(RuleActionInfo item)
        {
            // Adds the action, then its parameters, then resyncs the common rule, all in one
            // transaction.
            using (var transaction = context.Database.BeginTransaction())
            {
                try
                {
                    // Order
                    var order = moduleAction.GetOrder(item.RuleId);
                    // The new action goes one past the value GetOrder returns for the rule.
                    item.Order = order + 1;

                    moduleAction.Add(item);

                    foreach (var param in item.Params)
                    {
                        // Parameters take the Id the action received from Add, so they must be
                        // added after it.
                        param.ActionId = item.Id;
                        moduleParam.Add(param);
                    }

                    // The common rule's action list is rebuilt to include the new action.
                    UpdateActionClause(item.RuleId);
                    transaction.Commit();
                }
                catch (Exception e)
                {
                    transaction.Rollback();
                    throw;
                }
            }
        }

        /// <summary>
        /// Actualiza la acciones que posee  regla.
        /// </summary>
        /// <param name="ruleId">The rule identifier.</param>
        private void UpdateActionClause(int ruleId)
        {
            // Consulta las acciones de una regla
            var actions = moduleAction.ListbyRule(ruleId);
            // Each action's Params is filled from the parameter DAO, because UpdateActionCommon
            // reads action.Params.
            actions.ForEach(x => x.Params = moduleParam.ListbyAction(x.Id));

            // The rule is loaded to get its CommonId; a missing rule makes UpdateActionCommon
            // throw.
            var rule = moduleRule.GetObject(ruleId);
            UpdateActionCommon(rule, actions);
        }

        /// <summary>
        /// Rebuilds, not patches: the common rule's actions are removed and then recreated from the
        /// ASMS list.
        /// </summary>
        private void UpdateActionCommon(RuleInfo item, List<RuleActionInfo> list)
        {
            // Rules without a CommonId are not synced.
            if (item.CommonId.HasValue)
            {
                // Quita las acciones de la regla en el common.
                moduleCommon.RemoveActions(item.CommonId.Value);

                // Each common action copies Order, which must have a value, the common rule id and
                // the action type id.
                foreach (var action in list)
                {
                    var commonAction = new Renlaza.Common.Entities.RuleActionInfo();
                    commonAction.Order = action.Order.Value;
                    commonAction.RuleId = item.CommonId.Value;
                    commonAction.RuleActionTypeId = (int)action.TypeId;

                    foreach (var param in action.Params)
                    {
                        // Each parameter is added under its ParamId with its Value.
                        commonAction.ParameterList.Add(param.ParamId, param.Value);
                    }

                    moduleCommon.AddAction(commonAction);
                }
            }
        }

        /// <summary>
        /// Evaluates the specified context.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="context">The context.</param>
        /// <param name="ruleType">Identificador del tipo de regla</param>
        /// <param name="projectId">Identificador del proyecto</param>
        public void Evaluate<T>(T context, string ruleType, int? projectId)
        {
            // Delegates to the common module; any exception from the evaluation is caught and not
            // rethrown, so the caller sees no failure.
            try
            {
                moduleCommon.Evaluate(context, ruleType, projectId);
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// Evaluates the specified context.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="context">The context.</param>
        /// <param name="ruleType">Identificador del tipo de regla</param>
        /// <param name="projectId">Identificador del proyecto</param>
        public void Evaluate<T>(List<T> context, string ruleType, int? projectId)
        {
            // Same as the single-object overload, but passes the whole list to the common module;
            // exceptions are caught and not rethrown here either.
            try
            {
                moduleCommon.Evaluate(context, ruleType, projectId);
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// Executes the specified context.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="context">The context.</param>
        /// <param name="asembly">The assembly.</param>
        public void Execute<T>(T context, string asembly)
        {
            try
            {
                // The assembly arrives as Base64, the format GetMethod produces; a decoding error
                // is caught by the same catch as an execution error.
                var assemblyByte = Convert.FromBase64String(asembly);
                RuleCompiler.Execute2<T>(assemblyByte, context);
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// Validates the conditions.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="type">Type of information</param>
        [ExceptionCallHandler(policy: PolicyType.WCFClient)]
        public void ValidateConditions(string text, RenlazaType type)
        {
            // Compiles the text against the context type for the given type and discards the
            // result; a compile error propagates to the caller.
            var context = RuleCompiler.GetContextType(type);
            RuleCompiler.Compile(text, context);
        }

        /// <summary>
        /// Validates the method.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="text">The text.</param>
        /// <param name="context">The context.</param>
        [ExceptionCallHandler(policy: PolicyType.WCFClient)]
        public void ValidateMethod<T>(string text, T context)
        {
            // Compiles against the runtime type of the given object and runs the result on it; a
            // null context throws at GetType.
            var code = RuleCompiler.CompileMethod(text, context.GetType());
            RuleCompiler.Execute(code, context);
        }

        /// <summary>
        /// Validates the method.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="type">The type.</param>
        [ExceptionCallHandler(policy: PolicyType.WCFClient)]
        public void ValidateMethod(string text, RenlazaType type)
        {
            // Compile-only check of a method against the context type; nothing is run or stored.
            var context = RuleCompiler.GetContextType(type);
            RuleCompiler.CompileMethod(text, context);
        }

        /// <summary>
        /// Gets the method.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="type">The type.</param>
        /// <returns>Acción en base64</returns>
        [ExceptionCallHandler(policy: PolicyType.WCFClient)]
        public string GetMethod(string text, RenlazaType type)
        {
            // Compiles the method for the given type's context.
            var context = RuleCompiler.GetContextType(type);
            var bytes = RuleCompiler.CompileMethod(text, context);
            // The bytes are returned as Base64 so they can be passed back later through Execute.
            return Convert.ToBase64String(bytes);
        }

        /// <summary>
        /// Actualiza el orden de la regla.
        /// </summary>
        /// <param name="ruleId">The rule identifier.</param>
        /// <param name="order">The order.</param>
        [ExceptionCallHandler(policy: PolicyType.WCFClient)]
        public void UpdateOrder(int ruleId, int order)
        {
            // Moves a rule within its RegType, ProjectId and ModelId group and keeps the group's
            // orders contiguous, syncing each changed rule to the common module.
            using (var transaction = context.Database.BeginTransaction())
            {
                try
                {
                    var item = moduleRule.GetObject(ruleId);

                    if (item != null)
                    {
                        // Moving up from 5 to 2: rules at orders 2 to 4 become 3 to 5. Moving down
                        // from 2 to 5: rules at orders 3 to 5 become 2 to 4.
                        if (item.Order > order)
                        {
                            // Half-open range [order, item.Order); each shifted rule is saved and
                            // its common order updated through the private UpdateOrder.
                            var affecteds = moduleRule.List(x => x.RegType == item.RegType && x.ProjectId == item.ProjectId
                            && x.ModelId == item.ModelId && x.Order < item.Order && x.Order >= order);

                            // Actualiza las reglas inferiores a la actualizada.
                            affecteds.ForEach(x => x.Order++);

                            // Actuaiza la reglas afectadas
                            affecteds.ForEach(x => UpdateOrder(x));
                        }
                        else if (item.Order < order)
                        {
                            // Range (item.Order, order]; the rules shift down by one and are then
                            // saved the same way.
                            var affecteds = moduleRule.List(x => x.RegType == item.RegType && x.ProjectId == item.ProjectId
                            && x.ModelId == item.ModelId && x.Order > item.Order && x.Order <= order);

                            // Actualiza las reglas superiores a la actualizada.
                            affecteds.ForEach(x => x.Order--);

                            // Actuaiza la reglas afectadas
                            affecteds.ForEach(x => UpdateOrder(x));
                        }

                        // The moved rule itself is written last; a missing rule skips all changes
                        // and the transaction still commits.
                        item.Order = order;
                        UpdateOrder(item);
                    }

                    transaction.Commit();
                }
                catch (Exception e)
                {
                    transaction.Rollback();
                    throw;
                }
            }
        }

        /// <summary>
        /// Saves the rule row and copies its Order to the linked common rule when both the link and
        /// the common rule exist.
        /// </summary>
        private void UpdateOrder(RuleInfo item)
        {
            moduleRule.Update(item);

            // Without a CommonId, or when Get returns null, only the ASMS row is updated.
            if (item.CommonId.HasValue)
            {
                var commonrule = moduleCommon.Get(item.CommonId.Value);

                if (commonrule != null)
                {
                    commonrule.Order = item.Order;
                    moduleCommon.Update(commonrule);
                }
            }
        }
    }
}
