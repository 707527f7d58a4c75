using Renlaza.ASMS.Entities;
using System.Collections.Generic;

namespace Renlaza.ASMS.Interfaces
{
    /// <summary>
    /// Interface IRule
    /// </summary>
    public interface IRule
    {
        /// <summary>
        /// Adds the specified item implements front-end functionality.
        /// </summary>
        /// <param name="item">The item.</param>
        void Add(RuleInfo item);

        /// <summary>
        /// Deletes the specified rule identifier implements front-end functionality.
        /// </summary>
        /// <param name="ruleId">The rule identifier.</param>
        void Delete(int ruleId);

        /// <summary>
        /// Updates the specified item implements front-end functionality.
        /// </summary>
        /// <param name="item">The item.</param>
        void Update(RuleInfo item);

        /// <summary>
        /// Gets the object implements front-end functionality.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <returns>RuleInfo.</returns>
        RuleInfo GetObject(int id);

        /// <summary>
        /// Lists the rules by project.
        /// </summary>
        /// <param name="projectId">The project identifier.</param>
        /// <returns>List&lt;RuleInfo&gt;.</returns>
        List<RuleInfo> List(int projectId);

        /// <summary>
        /// Lists all rules.
        /// </summary>
        /// <returns>List&lt;RuleInfo&gt;.</returns>
        List<RuleInfo> List();

        /// <summary>
        /// Lists the rules by module.
        /// </summary>
        /// <param name="modelId">The module identifier.</param>
        /// <returns>List&lt;RuleInfo&gt;.</returns>
        List<RuleInfo> ListbyModel(int modelId);

        /// <summary>
        /// Lists the rules by module.
        /// </summary>
        /// <param name="modelId">The module identifier.</param>
        /// <param name="projectId">The project identifier.</param>
        /// <returns>List&lt;RuleInfo&gt;.</returns>
        List<RuleInfo> List(int modelId, int projectId);

        /// <summary>
        /// Lists the rules by project.
        /// </summary>
        /// <param name="type">Classification of rule action.</param>
        /// <param name="projectId">The project identifier.</param>
        /// <returns>List&lt;RuleInfo&gt;.</returns>
        List<RuleInfo> List(RenlazaType type, int projectId);

        /// <summary>
        /// Adds the condition implements front-end functionality.
        /// </summary>
        /// <param name="condition">The conditions.</param>
        /// <param name="parentId">condition identifier.</param>
        /// <param name="connector">The connector.</param>
        /// <returns>System.String.</returns>
        string AddCondition(SearchCondition condition, int? parentId = null, string connector = null);

        /// <summary>
        /// Updates the condition implements front-end functionality.
        /// </summary>
        /// <param name="condition">The condition.</param>
        /// <returns>System.String.</returns>
        string UpdateCondition(SearchCondition condition);

        /// <summary>
        /// Deletes the condition implements front-end functionality.
        /// </summary>
        /// <param name="conditionId">condition identifier.</param>
        /// <returns>System.String.</returns>
        string DeleteCondition(int conditionId);

        /// <summary>
        /// Updates the conditions implements front-end functionality.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <param name="text">The conditions.</param>
        /// <returns>System.String.</returns>
        string UpdateConditions(int id, string text);

        /// <summary>
        /// Lists the conditions.
        /// </summary>
        /// <param name="ruleId">The rule identifier.</param>
        /// <returns>IList&lt;SearchCondition&gt;.</returns>
        List<SearchCondition> ListConditions(int ruleId);

        /// <summary>
        /// Adds an action
        /// </summary>
        /// <param name="item">action object</param>
        void AddAction(RuleActionInfo item);

        /// <summary>
        /// Updates the action.
        /// </summary>
        /// <param name="item">The action.</param>
        void UpdateAction(RuleActionInfo item);

        /// <summary>
        /// Updates the action order.
        /// </summary>
        /// <param name="actionId">The action id.</param>
        /// <param name="order">The order.</param>
        void UpdateActionOrder(int actionId, int order);

        /// <summary>
        /// Deletes the action.
        /// </summary>
        /// <param name="actionId">The action id.</param>
        void DeleteAction(int actionId);

        /// <summary>
        /// Gets the action.
        /// </summary>
        /// <param name="actionId">The action id.</param>
        RuleActionInfo GetAction(int actionId);

        /// <summary>
        /// Lists the actions.
        /// </summary>
        /// <param name="ruleId">The rule id.</param>
        /// <returns>List&lt;RuleActionInfo&gt;.</returns>
        List<RuleActionInfo> ListActions(int ruleId);

        /// <summary>
        /// Lists the parameters for an action.
        /// </summary>
        /// <param name="actionId">The action id.</param>
        /// <returns>List&lt;RuleParamInfo&gt;.</returns>
        List<RuleParamInfo> ListParams(int actionId);

        /// <summary>
        /// Lists the action types.
        /// </summary>
        /// <param name="type">Classification of rule action.</param>
        /// <returns>List&lt;RuleActionTypeInfo&gt;.</returns>
        List<RuleActionTypeInfo> ListActionTypes(RenlazaType type);

        /// <summary>
        /// Sends the specified context.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="context">The context.</param>
        /// <param name="ruleType">Type of the rule.</param>
        /// <param name="projectId">The project identifier.</param>
        void Evaluate<T>(T context, string ruleType, int? projectId);

        /// <summary>
        /// Evaluates the specified context.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="context">The context.</param>
        /// <param name="ruleType">Type of the rule.</param>
        /// <param name="projectId">The project identifier.</param>
        void Evaluate<T>(List<T> context, string ruleType, int? projectId);

        /// <summary>
        /// Validates the conditions.
        /// </summary>
        /// <param name="text">The conditions.</param>
        /// <param name="type">The type.</param>
        void ValidateConditions(string text, RenlazaType type);

        /// <summary>
        /// Validates the method.
        /// </summary>
        /// <param name="text">The method text.</param>
        /// <param name="type">The type.</param>
        void ValidateMethod(string text, RenlazaType type);

        /// <summary>
        /// Validates the method.
        /// </summary>
        /// <param name="text">The method text.</param>
        /// <param name="context">The context.</param>
        void ValidateMethod<T>(string text, T context);

        /// <summary>
        /// Gets the method to evaluate.
        /// </summary>
        /// <param name="text">Original text to evaluate.</param>
        /// <param name="type">The action type.</param>
        /// <returns>System.String.</returns>
        string GetMethod(string text, RenlazaType type);

        /// <summary>
        /// Executes the specified text. 
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="context">The context.</param>
        /// <param name="asembly">The asembly.</param>
        void Execute<T>(T context, string asembly);

        /// <summary>
        /// Updates the rule order.
        /// </summary>
        /// <param name="ruleId">The rule identifier.</param>
        /// <param name="order">The order.</param>
        void UpdateOrder(int ruleId, int order);
    }
}
