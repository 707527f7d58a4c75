/*
 * Reads and deletes item accounting records through the context passed to the constructor.
 * DeletebyItem removes every record of one item and saves at once. SumAll adds up one item's
 * amounts into a new ItemAccountingInfo that is not added to the context. SumEffort totals one
 * user's effort over a date range that includes both ends.
 */
using System;
using System.Linq;
using Renlaza.Common.Exceptions;
using Renlaza.ASMS.Exceptions;
using System.Data.Entity;
using Renlaza.QUAMELIO.Entities;
using Renlaza.ASMS.Data.Access;
using Renlaza.QUAMELIO.Data.Context;

namespace Renlaza.QUAMELIO.Data.Access
{
    /// <summary>
    ///Clase ItemAccountingDAO encargada del acceso a base de datos
    /// </summary>
    public class ItemAccountingDAO : BaseDAO<ItemAccountingInfo, QUAMELIOContext>
    {
        /// <summary>
        /// Constructor de clase
        /// </summary>
        /// <param name="context">Contexto sobre el cual operaran los métodos</param>
        public ItemAccountingDAO(QUAMELIOContext context) : base(context)
        {
        }

        /// <summary>
        /// Borra todos los contabilizados de un elemento
        /// </summary>
        /// <param name="itemId">Id del elemento</param>
        [ExceptionCallHandler(PolicyType.BLL)]
        public void DeletebyItem(int itemId)
        {
            // Matching rows are only marked deleted here; when none match, nothing is marked.
            context.ItemAccountingInfos.RemoveRange(
                context.ItemAccountingInfos.Where(x =>
                    x.ItemId == itemId)
            );
            // Saves every pending change on the shared context, not just these deletions.
            context.SaveChanges();
        }

        /// <summary>
        /// Suma todos los contabilizados de un elemento
        /// </summary>
        /// <param name="itemId">Id del elemento</param>
        /// <returns>Contabilizado con los totales del elemento</returns>
        public ItemAccountingInfo SumAll(int itemId)
        {
            // Filtering by one ItemId before grouping leaves at most one group, so all seven sums
            // come back in a single query, and FirstOrDefault yields null when the item has no
            // records.
            var result = context.ItemAccountingInfos.Where(x =>
                    x.ItemId == itemId)
                .GroupBy(x => x.ItemId).Select(g => new 
                {
                    Effort = g.Sum(x => x.Effort),
                    Cost = g.Sum(x => x.Cost),
                    Price = g.Sum(x => x.Price),
                    CostSurcharge = g.Sum(x => x.CostSurcharge),
                    PriceSurcharge = g.Sum(x => x.PriceSurcharge),
                    CostPercentage = g.Sum(x => x.CostPercentage),
                    PricePercentage = g.Sum(x => x.PricePercentage),
                }).FirstOrDefault();

            var itemAccounting = new ItemAccountingInfo();

            // With no records the returned object keeps the values a new ItemAccountingInfo starts
            // with.
            if (result != null)
            {
                itemAccounting.Effort = result.Effort;
                itemAccounting.Cost = result.Cost;
                itemAccounting.Price = result.Price;
                itemAccounting.CostSurcharge = result.CostSurcharge;
                itemAccounting.PriceSurcharge = result.PriceSurcharge;
                itemAccounting.CostPercentage = result.CostPercentage;
                itemAccounting.PricePercentage = result.PricePercentage;
            }

            return itemAccounting;
        }

        [ExceptionCallHandler(PolicyType.BLL)]
        public double SumEffort(int userId, DateTime startDate, DateTime endDate)
        {
            // Both bounds are inclusive, so if Date values carry a time, an endDate at midnight
            // leaves out entries later that day.
            var result = context.ItemAccountingInfos.Where(x => x.UserId == userId 
                        && x.Date >= startDate
                        && x.Date <= endDate )
                .Sum(x => x.Effort);

            // The sum is nullable and is null when no rows match, which is returned as 0.
            if (result != null)
                return result.Value;
            else
                return 0;
        }
    }
}
