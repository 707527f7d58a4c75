/*
 * Data access over Entity Framework for approval records opened against an item, built on BaseDAO
 * and sharing one BaseContext across all calls. Delete marks a record as deleted and saves at
 * once. The two ListbyItem overloads filter by item id and by one or several item types. They join
 * each record to its Status to add the status name and background colour. The two Get methods
 * return one record that has no Result yet, or null.
 */
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Exceptions;

namespace Renlaza.ASMS.Data.Access
{
    public class ApprovalOpenedDataDAO : BaseDAO<ApprovalOpenedDataInfo, BaseContext>
    {
        public ApprovalOpenedDataDAO(BaseContext context) : base(context)
        {
        }

        [ExceptionCallHandler]
        public override void Delete(ApprovalOpenedDataInfo item)
        {
            // Prefer an instance with the same Id that the context already tracks, because
            // attaching a second instance with the same key would make Entity Framework throw.
            var entityToDelete = context.ApprovalOpenedDatas.Local.FirstOrDefault(x => x.Id == item.Id);

            if (entityToDelete == null)
            {
                // When nothing is tracked, setting the state below attaches the caller's instance
                // itself.
                entityToDelete = item;
            }

            context.Entry(entityToDelete).State = EntityState.Deleted;
            // This saves at once, so any other pending changes in the shared context are committed
            // too.
            context.SaveChanges();
        }

        /// <summary>
        /// Lista las aprobaciones abiertas de un item en especifico.
        /// </summary>
        /// <param name="itemId">Identificador unico del item.</param>
        /// <param name="itemType">Tipo del item: Articulo, Problema, Cambio o liberacion.</param>
        /// <returns>Retorna una listas de las aprobaciones abiertas.</returns>
        [ExceptionCallHandler]
        public virtual List<ApprovalOpenedDataInfo> ListbyItem(int itemId, RenlazaType itemType)
        {
            var queryApprovalOpenedDatas = context.ApprovalOpenedDatas.Where(x => x.ItemId == itemId && x.ItemType == itemType);
            var queryStatus = context.Status;

            // This is an inner join, so approvals whose StatusId matches no Status row are left
            // out. ToList runs the query in the database first, so the projection into new
            // ApprovalOpenedDataInfo objects happens in memory. LINQ to Entities cannot construct
            // a mapped entity type inside a query. The returned objects are new instances that the
            // context does not track.
            var queryResult = queryApprovalOpenedDatas
                              .Join(queryStatus, x => x.StatusId, y => y.Id, (x, y) => new
                              {
                                  x,
                                  StatusName = y.Name,
                                  StatusColorRgb = y.BackgroundColorRgb
                              }).ToList().Select(z => new ApprovalOpenedDataInfo()
                              {
                                  Id = z.x.Id,
                                  ApprovalId = z.x.ApprovalId,
                                  ApprovalDate = z.x.ApprovalDate,
                                  ItemId = z.x.ItemId,
                                  ItemType = z.x.ItemType,
                                  StatusId = z.x.StatusId,
                                  Result = z.x.Result,
                                  StatusName = z.StatusName,
                                  StatusColorRgb = z.StatusColorRgb
                              }).ToList();

            return queryResult;
        }

        public virtual List<ApprovalOpenedDataInfo> ListbyItem(int itemId, List<RenlazaType> types)
        {
            // Contains becomes an SQL IN filter, so an empty types list returns an empty result.
            var queryApprovalOpenedDatas = context.ApprovalOpenedDatas.Where(x => x.ItemId == itemId && types.Contains(x.ItemType));
            var queryStatus = context.Status;

            // Same join and in-memory projection as the single-type overload; only the type filter
            // differs.
            var queryResult = queryApprovalOpenedDatas
                              .Join(queryStatus, x => x.StatusId, y => y.Id, (x, y) => new
                              {
                                  x,
                                  StatusName = y.Name,
                                  StatusColorRgb = y.BackgroundColorRgb
                              }).ToList().Select(z => new ApprovalOpenedDataInfo()
                              {
                                  Id = z.x.Id,
                                  ApprovalId = z.x.ApprovalId,
                                  ApprovalDate = z.x.ApprovalDate,
                                  ItemId = z.x.ItemId,
                                  ItemType = z.x.ItemType,
                                  StatusId = z.x.StatusId,
                                  Result = z.x.Result,
                                  StatusName = z.StatusName,
                                  StatusColorRgb = z.StatusColorRgb
                              }).ToList();

            return queryResult;
        }

        /// <summary>
        /// Obtener el objeto aprobacion por aprobacion.
        /// </summary>
        /// <param name="approvalId">
        /// The approval Id.
        /// </param>
        /// <param name="itemId">
        /// The item Id.
        /// </param>
        /// <returns>
        /// Objeto aprobacion
        /// </returns>
        [ExceptionCallHandler]
        public virtual ApprovalOpenedDataInfo GetObjectbyApproval(int approvalId, int itemId)
        {
            // A record with no Result value is treated as still open. With no ordering, several
            // matches yield an arbitrary one, and no match yields null. Unlike ListbyItem, this
            // returns the tracked entity itself.
            return context.ApprovalOpenedDatas.Where(x => x.ApprovalId == approvalId && x.ItemId == itemId && !x.Result.HasValue).FirstOrDefault();
        }

        /// <summary>
        /// Obtener el objeto aprobacion por estado
        /// </summary>
        /// <param name="statusId">
        /// The status Id.
        /// </param>
        /// <param name="itemId">
        /// The item Id.
        /// </param>
        /// <returns>
        /// Objeto aprobacion
        /// </returns>
        [ExceptionCallHandler]
        public virtual ApprovalOpenedDataInfo GetObjectbyState(int statusId, int itemId)
        {
            // Same open-record rule as GetObjectbyApproval, but matched by status instead of
            // approval.
            return context.ApprovalOpenedDatas.Where(x => x.StatusId == statusId && x.ItemId == itemId && !x.Result.HasValue).FirstOrDefault();
        }
    }
}
