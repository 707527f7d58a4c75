/*
 * Reads and deletes approval records through BaseContext. List applies a caller filter to
 * Approvals, inner-joins Status to attach each status's name and background colour, sorts by Name
 * and copies each row into a new ApprovalInfo. ListbyModel, ListbyProject and ListbyState are
 * fixed filters passed to List, so they share its join and ordering. ListSearchIds and
 * GetObjectVoting query Approvals alone.
 */
namespace Renlaza.ASMS.Data.Access
{
    using Context;
    using Entities;
    using Exceptions;
    using System;
    using System.Collections.Generic;
    using System.Data.Entity;
    using System.Linq;

    public class ApprovalDAO : BaseDAO<ApprovalInfo, BaseContext>
    {
        public ApprovalDAO(BaseContext context) : base(context)
        {
        }

        [ExceptionCallHandler]
        public override List<ApprovalInfo> List(System.Linq.Expressions.Expression<Func<ApprovalInfo, bool>> filter = null)
        {
            // A null filter is replaced by an always-true predicate, so every approval is
            // returned.
            if (filter == null)
            {
                filter = x => true;
            }

            var approvals = context.Approvals.Where(filter);

            // This is an inner join, so an approval whose StatusId matches no Status row is left
            // out of the result. The Status Id is cast to int to compare with StatusId.
            var query = (from x in approvals
                         join y in context.Status on x.StatusId equals (int)y.Id
                         select new
                         {
                             // OrderBy and ToList run the query. The following Select then builds
                             // new ApprovalInfo objects in memory, with StatusName and
                             // StringStatusColor filled from the join, so callers get objects the
                             // context does not track.
                             x,
                             StatusName = y.Name,
                             StringStatusColor = y.BackgroundColorRgb
                         }).OrderBy(x=>x.x.Name).ToList().Select(z => new ApprovalInfo
                         {
                             Id = z.x.Id,
                             Name = z.x.Name,
                             Description = z.x.Description,
                             Active = z.x.Active,
                             StatusId = z.x.StatusId,
                             Ammount = z.x.Ammount,
                             Percent = z.x.Percent,
                             ProjectId = z.x.ProjectId,
                             ModelId = z.x.ModelId,
                             ProfileId = z.x.ProfileId,
                             Type = z.x.Type,
                             ApprovedStatusId = z.x.ApprovedStatusId,
                             ApprovedReasonId = z.x.ApprovedReasonId,
                             MoreInfoStatusId = z.x.MoreInfoStatusId,
                             MoreInfoReasonId = z.x.MoreInfoReasonId,
                             RefusedStatusId = z.x.RefusedStatusId,
                             RefusedReasonId = z.x.RefusedReasonId,
                             StatusName = z.StatusName,
                             StringStatusColor = z.StringStatusColor,
                             SpecialistBossApprove = z.x.SpecialistBossApprove,
                             CustomerBossApprove = z.x.CustomerBossApprove
                         }).ToList();

            return query;
        }

        /// <summary>
        /// Listas the search ids.
        /// </summary>
        /// <param name="filter">The filter.</param>
        /// <returns></returns>
        public List<int> ListSearchIds(System.Linq.Expressions.Expression<Func<ApprovalInfo, bool>> filter = null)
        {
            if (filter == null)
            {
                filter = x => true;
            }

            // Unlike List, there is no join with Status, so ids of approvals with no matching
            // status are returned too, unsorted.
            var query = context.Approvals.Where(filter).Select(x=>x.Id.Value).ToList();

            return query;
        }
        /// <summary>
        /// Deletes the specified identifier.
        /// </summary>
        /// <param name="id">The identifier.</param>
        public void Delete(int id)
        {
            // Only the key is set on the stub passed to the base Delete.
            Delete(new ApprovalInfo { Id = id });
        }

        /// <summary>
        /// Listbies the model.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="modelId">The model identifier.</param>
        /// <returns></returns>
        public List<ApprovalInfo> ListbyModel(RenlazaType type, int modelId)
        {
            // Model-level approvals are rows tied to the model with no project.
            return List(x => x.Type == type && x.ModelId == modelId && x.ProjectId == null);
        }

        /// <summary>
        /// Listbies the project.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="projectId">The project identifier.</param>
        /// <returns></returns>
        public List<ApprovalInfo> ListbyProject(RenlazaType type, int projectId)
        {
            // Project-level approvals are rows tied to the project with no model.
            return List(x => x.Type == type && x.ModelId == null && x.ProjectId == projectId);
        }

        /// <summary>
        /// Listbies the state.
        /// </summary>
        /// <param name="statusId">The status identifier.</param>
        /// <param name="type">The type.</param>
        /// <param name="projectId">The project identifier.</param>
        /// <param name="modelId">The model identifier.</param>
        /// <returns></returns>
        public List<ApprovalInfo> ListbyState(int statusId, RenlazaType type, int? projectId, int? modelId)
        {
            // Only active rows (Active == 1) that match the type, the status and both scope ids
            // are returned, so the caller picks model or project scope by the ids it passes.
            return List(x => x.Active == 1 && x.Type == type && x.ModelId == modelId && x.ProjectId == projectId && x.StatusId == statusId);
        }
        
        /// <summary>
        /// Gets the object voting.
        /// </summary>
        /// <param name="statusId">The status identifier.</param>
        /// <returns></returns>
        [ExceptionCallHandler]
        public virtual ApprovalInfo GetObjectVoting(int statusId)
        {
            // Takes the first approval with this status without any ordering, so with several
            // matches the chosen row is not fixed. Returns null when there is none and does no
            // status join.
            return context.Approvals.Where(x => x.StatusId == statusId).FirstOrDefault();
        }
    }
}
