namespace Renlaza.ASMS.Data.Access
{
    using Entities;
    using Renlaza.Common.Exceptions;
    using System;
    using System.Collections.Generic;
    using System.Data.Entity;
    using System.Linq;

    /// <summary>
    /// data access object rules
    /// </summary>
    public class RuleDAO : BaseDAO<RuleInfo, Context.BaseContext>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RuleDAO" /> class.
        /// </summary>
        /// <param name="context">The context.</param>
        public RuleDAO(Context.BaseContext context)
            : base(context)
        {
        }

        /// <summary>
        /// Deletes the specified identifier.
        /// </summary>
        /// <param name="id">The identifier.</param>
        public void Delete(int id)
        {
            this.Delete(new RuleInfo { Id = id });
        }

        /// <summary>
        /// Lists the specified project identifier.
        /// </summary>
        /// <param name="projectId">The project identifier.</param>
        /// <returns>A list of RuleInfo</returns>
        public List<RuleInfo> List(int projectId)
        {
            // Filters on project only, so rules from every model of the project are returned.
            return this.List(x => x.ProjectId == projectId);
        }

        /// <summary>
        /// Lists the by model.
        /// </summary>
        /// <param name="modelId">The model identifier.</param>
        /// <returns>A list of RuleInfo</returns>
        public List<RuleInfo> ListbyModel(int modelId)
        {
            return this.List(x => x.ModelId == modelId);
        }

        /// <summary>
        /// Lists the specified model identifier.
        /// </summary>
        /// <param name="modelId">The model identifier.</param>
        /// <param name="projectId">The project identifier.</param>
        /// <returns>A list of RuleInfo</returns>
        public List<RuleInfo> List(int modelId, int projectId)
        {
            // The arguments are (modelId, projectId), which is the reverse of the order GetOrder
            // uses.
            return this.List(x => x.ProjectId == projectId && x.ModelId == modelId);
        }

        /// <summary>
        /// Lists the specified project identifier.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="projectId">The project identifier.</param>
        /// <returns>A list of RuleInfo</returns>
        public List<RuleInfo> List(RenlazaType type, int projectId)
        {
            return this.List(x => x.ProjectId == projectId && x.RegType == type);
        }

        /// <summary>
        /// Gets the order.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="projectId">The project identifier.</param>
        /// <param name="modelId">The model identifier.</param>
        /// <returns>The highest order, or 0 if none</returns>
        public int GetOrder(RenlazaType type, int? projectId, int? modelId)
        {
            int rule = 0;
            try
            {
                // The scope is the exact triple (type, project, model). Under EF's default null
                // comparison, a null projectId or modelId selects rules whose column is null; it
                // does not act as a wildcard.
                var result = this.context.Rules.Where(x => x.RegType == type && x.ProjectId == projectId && x.ModelId == modelId).Max(x => x.Order);
                // Max gives null when no rule exists in the scope, so 0 is returned. The next
                // order is then 1.
                if (result.HasValue)
                {
                    rule = result.Value;
                }
            }
            catch (Exception ex)
            {
                // If the handler returns instead of rethrowing, the caller gets 0, the same value
                // as for an empty scope.
                ExceptionHandler.HandleException(ex);
            }

            return rule;
        }
    }
}
