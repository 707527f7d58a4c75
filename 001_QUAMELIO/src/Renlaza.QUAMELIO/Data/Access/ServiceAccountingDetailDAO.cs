/*
 * Deletes accounting detail rows and totals them for one service and item type over a date window,
 * returning the totals as a ServiceAccountingInfo, or null when no row falls inside the window.
 */
using Renlaza.QUAMELIO.Data.Context;
using Renlaza.QUAMELIO.Entities;
using Renlaza.ASMS.Data.Access;
using System;
using System.Linq;
using System.Linq.Expressions;

namespace Renlaza.QUAMELIO.Data.Access
{
    public class ServiceAccountingDetailDAO : BaseDAO<ServiceAccountingDetailInfo, QUAMELIOContext>
    {
        /// <summary>
        /// Constructor of the class ServiceAccountingDetailDAO
        /// </summary>
        /// <param name="context"></param>
        public ServiceAccountingDetailDAO(QUAMELIOContext context) : base(context) 
        { 
        }

        public void Delete(int id)
        {
            this.Delete(new ServiceAccountingDetailInfo { Id = id });
        }

        public ServiceAccountingInfo SummAll(int serviceId, Renlaza.ASMS.Entities.RenlazaType itemType, DateTime startDate, DateTime endDate)
        {
            // Both date bounds are inclusive, and since the filter already fixes ItemType,
            // grouping yields at most one group. The totals are computed in the query, and ToList
            // runs it before mapping, because Entity Framework cannot build the mapped entity type
            // inside a LINQ to Entities query; Count is the number of detail rows.
            return context.ServiceAccountingDetails.Where(x => x.ServiceId == serviceId && x.ItemType == itemType 
                && x.Date >= startDate && x.Date <= endDate).GroupBy(x => new { x.ItemType })
                .Select(x => new { ItemType = x.Key.ItemType, Count = x.Count(), Effort = x.Sum(z => z.Effort), Price = x.Sum(z => z.Price), Cost = x.Sum(z => z.Cost) }).ToList()
                .Select(z => new ServiceAccountingInfo { ItemType = z.ItemType, Count = z.Count, Effort = z.Effort, Price = z.Price, Cost = z.Cost }).FirstOrDefault();
        }

    }
}
