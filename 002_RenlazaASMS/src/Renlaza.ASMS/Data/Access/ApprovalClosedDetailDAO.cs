/*
 * Reads and deletes approval closed details through the shared Entity Framework context held by
 * the base DAO. Both list methods build the same query chain: detail rows are joined to their
 * closed approval data, then to status and user, and left-joined to group. The rows are then
 * loaded and copied into new detail objects that carry the status, user and group display names.
 * Delete works with either an instance already tracked by the context or the caller's own object.
 */
using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Exceptions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace Renlaza.ASMS.Data.Access
{
    /// <summary>
    /// Clase aplicacion de los detalles de la aprobacion cerrada (data)
    /// </summary>
    /// <seealso cref="Renlaza.ASMS.Data.Context.BaseContext" />
    public class ApprovalClosedDetailDAO : BaseDAO<ApprovalClosedDetailInfo, BaseContext>
    {
        /// <summary>
        /// Inicializa una nueva instancia de la <see cref="ApprovalClosedDetailDAO"/> class.
        /// </summary>
        /// <param name="context">The context.</param>
        public ApprovalClosedDetailDAO(BaseContext context) : base(context)
        {
        }

        /// <summary>
        /// Deletes the specified item.
        /// </summary>
        /// <param name="item">The item.</param>
        [ExceptionCallHandler(Common.Exceptions.PolicyType.LAYER_DAO)]
        public override void Delete(ApprovalClosedDetailInfo item)
        {
            // Looks first among entities the context already tracks with the same result, group
            // and user keys. Attaching the caller's separate copy while an equal-key instance is
            // tracked makes Entity Framework throw.
            var intance = context.ApprovalClosedDetails.Local.FirstOrDefault(x => x.ResultId == item.ResultId
                                                                                       && x.GroupId == item.GroupId
                                                                                       && x.UserId == item.UserId);
            // When nothing matching is tracked, the caller's object itself is attached and marked
            // for deletion.
            if (intance == null)
                intance = item;
            // Setting the state to Deleted attaches an untracked object, so no prior load from the
            // database is needed.
            context.Entry(intance).State = System.Data.Entity.EntityState.Deleted;
            // Saves at once, so each call runs its own delete round trip.
            context.SaveChanges();
        }

        /// <summary>
        /// Listbies the item.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="itemId">The item identifier.</param>
        /// <param name="done">The done.</param>
        [ExceptionCallHandler(Common.Exceptions.PolicyType.LAYER_DAO)]
        public virtual List<ApprovalClosedDetailInfo> ListbyItem(RenlazaType type, int itemId, bool? done = null)
        {
            
                // Filter on the closed approval data, not on the details; it picks which result
                // headers the details are joined to.
                Expression<Func<ApprovalClosedDataInfo, bool>> expBase;
                // For example, itemId 5 and a given type keeps only headers for item 5 of that
                // type.
                expBase = y => y.ItemId == itemId && y.ItemType == type;

                // A null done adds no filter on Result, so open and closed headers are both
                // returned.
                if(done != null)
                {
                    // True keeps headers that already have a Result; false keeps only those still
                    // without one.
                    if (done.Value)
                        expBase = expBase.And(y => y.Result != null);
                    else
                        expBase = expBase.And(y => y.Result == null);
                }

                // Inner joins drop any detail whose header, status or user has no match. The group
                // join with DefaultIfEmpty keeps details with no matching group. The first ToList
                // runs the SQL; the detail objects are built in memory afterwards, because Entity
                // Framework cannot project into a mapped entity type inside a query.
                return context.ApprovalClosedDetails
                .Join(
                context.ApprovalClosedDatas.Where(expBase), x => x.ResultId, y => y.Id, (x, y) => new { x, y.StatusId, y.ApprovalDate })
                .Join(
                context.Status, x => x.StatusId, y => y.Id, (x, y) => new { x = x.x, StatusId = y.Id, x.ApprovalDate, StatusName = y.Name, StatusColorRgb = y.BackgroundColorRgb })
                .Join(
                context.Users, x => x.x.UserId, y => y.Id, (x, y) => new { x = x.x, x.StatusId, x.ApprovalDate, x.StatusName, x.StatusColorRgb, UserName = y.Name })
               .GroupJoin(
               context.Groups, x => x.x.GroupId, y => y.Id, (x, y) => new { x, y = y.DefaultIfEmpty() })
               .SelectMany(z => z.y.Select(m => new
               {
                   x = z.x.x,
                   StatusId = z.x.StatusId,
                   ApprovalDate = z.x.ApprovalDate,
                   StatusName = z.x.StatusName,
                   StatusColorRgb = z.x.StatusColorRgb,
                   UserName = z.x.UserName,
                   GroupName = m.Name
               }))
               .ToList()
               .Select(z => new ApprovalClosedDetailInfo
               {
                   ResultId = z.x.ResultId,
                   GroupId = z.x.GroupId,
                   UserId = z.x.UserId,
                   ApprovalDate = z.ApprovalDate,
                   VotedDate = z.x.VotedDate,
                   Result = z.x.Result,
                   Description = z.x.Description,
                   StatusId = z.StatusId,
                   StatusName = z.StatusName,
                   StringStatusColor = z.StatusColorRgb,
                   UserName = z.UserName,
                   GroupName = z.GroupName

               }).ToList();
        }

        /// <summary>
        /// Listbies the result.
        /// </summary>
        /// <param name="resultId">The result identifier.</param>
        /// <returns></returns>
        [ExceptionCallHandler(Common.Exceptions.PolicyType.LAYER_DAO)]
        public virtual List<ApprovalClosedDetailInfo> ListbyResult(int resultId)
        {
            // Same join chain as ListbyItem, but filtered by the detail's ResultId instead of
            // header fields. A result with no details, or whose header, status or user is missing,
            // yields an empty list.
            return context.ApprovalClosedDetails
         .Where(x => x.ResultId == resultId)
         .Join(
         context.ApprovalClosedDatas, x => x.ResultId, y => y.Id, (x, y) => new { x, y.StatusId, y.ApprovalDate })
         .Join(
         context.Status, x => x.StatusId, y => y.Id, (x, y) => new { x = x.x, StatusId = y.Id, x.ApprovalDate, StatusName = y.Name, StatusColorRgb = y.BackgroundColorRgb })
         .Join(
         context.Users, x => x.x.UserId, y => y.Id, (x, y) => new { x = x.x, x.StatusId, x.ApprovalDate, x.StatusName, x.StatusColorRgb, UserName = y.Name })
        .GroupJoin(
        context.Groups, x => x.x.GroupId, y => y.Id, (x, y) => new { x, y = y.DefaultIfEmpty() })
        .SelectMany(z => z.y.Select(m => new
            {
            x = z.x.x,
            StatusId = z.x.StatusId,
            ApprovalDate = z.x.ApprovalDate,
            StatusName = z.x.StatusName,
            StatusColorRgb = z.x.StatusColorRgb,
            UserName = z.x.UserName,
            GroupName = m.Name
            }))
        .ToList()
        .Select(z => new ApprovalClosedDetailInfo
        {
            ResultId = z.x.ResultId,
            GroupId = z.x.GroupId,
            UserId = z.x.UserId,
            ApprovalDate = z.ApprovalDate,
            VotedDate = z.x.VotedDate,
            Result = z.x.Result,
            Description = z.x.Description,
            StatusId = z.StatusId,
            StatusName = z.StatusName,
            StringStatusColor = z.StatusColorRgb,
            UserName = z.UserName,
            GroupName = z.GroupName

        }).ToList();
        }
    }
}
