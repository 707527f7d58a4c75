using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Exceptions;
using System.Collections.Generic;
using System.Linq;

namespace Renlaza.ASMS.Data.Access
{
    /// <summary>
    /// Data access object to StatusReason entities.
    /// </summary>
    /// <seealso cref="Renlaza.ASMS.Data.Access.BaseDAO&lt;Renlaza.ASMS.Entities.StatusReasonInfo, Renlaza.ASMS.Data.Context.BaseContext&gt;" />
    public class StatusReasonDAO : BaseDAO<StatusReasonInfo, BaseContext>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="StatusReasonDAO"/> class.
        /// </summary>
        /// <param name="context">The context.</param>
        public StatusReasonDAO(BaseContext context) : base(context)
        {
        }

        /// <summary>
        /// Deletes the specified identifier.
        /// </summary>
        /// <param name="id">The identifier.</param>
        public void Delete(int id)
        {
            Delete(new StatusReasonInfo() { Id = id });
        }

        /// <summary>
        /// Deletes the reasons of the transition.
        /// </summary>
        /// <param name="transitionId">The transition identifier.</param>
        [ExceptionCallHandler]
        public void DeletebyTransition(int transitionId)
        {
            // The reasons are loaded, marked as deleted, and removed by one SaveChanges.
            context.Reasons.RemoveRange(context.Reasons.Where(x=>x.TransitionId == transitionId));
            context.SaveChanges();
        }

        [ExceptionCallHandler]
        public void DeletebyState(int statusId)
        {
            // Removes the reasons of every transition that enters or leaves statusId. Reasons with
            // a null TransitionId do not match the IN test, so they are kept.
            context.Reasons.RemoveRange(context.Reasons.Where(x => context.Transitions.Select(s => s.Id).Contains(x.TransitionId.Value) && (context.Transitions.Where(y => y.CodFin == statusId || y.CodIni == statusId).Select(s => s.Id).Contains(x.TransitionId.Value))));
            context.SaveChanges();
        }

        /// <summary>
        /// Lists the specified filter.
        /// </summary>
        /// <param name="filter">The filter.</param>
        /// <returns></returns>
        public override List<StatusReasonInfo> List(System.Linq.Expressions.Expression<System.Func<StatusReasonInfo, bool>> filter = null)
        {
            // Sorted by Name in memory after loading. Every list method in this class therefore
            // returns reasons in name order.
            return base.List(filter).OrderBy(x => x.Name).ToList();
        }

        /// <summary>
        /// Lists the by transition.
        /// </summary>
        /// <param name="filter">The filter.</param>
        /// <returns></returns>
        private List<StatusReasonInfo> ListbyTransition(System.Linq.Expressions.Expression<System.Func<StatusTransitionInfo, bool>> filter)
        {
            // Returns reasons whose transition matches the transition predicate. Reasons with a
            // null TransitionId never match.
            return List(x => context.Transitions.Where(filter).Select(tra => tra.Id).Contains(x.TransitionId.Value));
        }

        /// <summary>
        /// Lists the by transition.
        /// </summary>
        /// <param name="transitionId">The transition identifier.</param>
        /// <returns></returns>
        public List<StatusReasonInfo> ListbyTransition(int transitionId)
        {
            return List(x => x.TransitionId == transitionId);
        }

        /// <summary>
        /// Lists the by state.
        /// </summary>
        /// <param name="stateId">The state identifier.</param>
        /// <returns></returns>
        public List<StatusReasonInfo> ListbyState(int stateId)
        {
            // Includes reasons of entry transitions into stateId, that is, those with a null
            // CodIni.
            return ListbyTransition(tra => tra.CodFin == stateId);
        }

        /// <summary>
        /// Lists the by state.
        /// </summary>
        /// <param name="initialState">The initial state.</param>
        /// <param name="state">The state.</param>
        /// <returns></returns>
        public List<StatusReasonInfo> ListbyState(int initialState, int state)
        {
            // Only reasons of the single edge from initialState to state.
            return ListbyTransition(tra => tra.CodIni == initialState && tra.CodFin == state);
        }

        /// <summary>
        /// Lists the by model.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="modelId">The model identifier.</param>
        /// <returns></returns>
        public List<StatusReasonInfo> ListbyModel(RenlazaType type, int modelId)
        {
            // modelId is cast to int? so it is compared with the nullable ModelId column.
            return ListbyTransition(tra => tra.Type == type && tra.ModelId == (int?)modelId);
        }

        /// <summary>
        /// Lists the by project.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="projectId">The project identifier.</param>
        /// <returns></returns>
        public List<StatusReasonInfo> ListbyProject(RenlazaType type, int projectId)
        {
            return ListbyTransition(tra => tra.Type == type && tra.ProjectId == (int?)projectId);
        }

        /// <summary>
        /// Lists the initial.
        /// </summary>
        /// <param name="stateId">The state identifier.</param>
        /// <returns></returns>
        public List<StatusReasonInfo> ListInitial(int stateId)
        {
            // Only entry transitions: those that end at stateId and have no start status.
            return ListbyTransition(tra => tra.CodFin == stateId && tra.CodIni == null);
        }
    }
}
