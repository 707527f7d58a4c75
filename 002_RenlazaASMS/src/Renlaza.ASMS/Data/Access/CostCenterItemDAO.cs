/*
 * Provides Entity Framework persistence for cost-center item rows through the shared BaseContext.
 * Delete and Update each call SaveChanges at once, Get finds one row by cost center and item, and
 * two listings copy each cost center's name and code onto the returned items. The per-project
 * listing returns one row for every cost center linked to the project, with item fields filled
 * only where that cost center holds the item.
 */
namespace Renlaza.ASMS.Data.Access
{
    using System.Collections.Generic;
    using System.Linq;
    using Renlaza.ASMS.Data.Context;
    using Entities;
    using Exceptions;

    public class CostCenterItemDAO : BaseDAO<CostCenterItemInfo, BaseContext>
    {
        public CostCenterItemDAO(BaseContext context) : base(context)
        {
        }

        public void Delete(int id)
        {
            // Deleting by id builds a stub that has only Id set, so the override can use a tracked
            // instance with that key when one is loaded.
            Delete(new CostCenterItemInfo { Id = id });
        }

        [ExceptionCallHandler]
        public override void Delete(CostCenterItemInfo item)
        {
            // Checking Local first avoids attaching a second instance with a key the context
            // already tracks, which Entity Framework rejects.
            var local = context.CostCenterItems.Local
                .FirstOrDefault(x => x.Id == item.Id);

            if (local == null)
            {
                local = item;
            }

            context.Entry(local).State = System.Data.Entity.EntityState.Deleted;
            context.SaveChanges();
        }

        [ExceptionCallHandler]
        public override void Update(CostCenterItemInfo record)
        {
            context.Entry(record).State = System.Data.Entity.EntityState.Modified;
            // CostCenterId, ItemType and ItemId are left out of the UPDATE, so changes to those
            // properties on record never reach the database.
            context.Entry(record).Property(x => x.CostCenterId).IsModified = false;
            context.Entry(record).Property(x => x.ItemType).IsModified = false;
            context.Entry(record).Property(x => x.ItemId).IsModified = false;
            context.SaveChanges();
        }

        [ExceptionCallHandler]
        public virtual CostCenterItemInfo Get(int costCenterId, int itemId)
        {
            // Returns null when nothing matches; ItemType is not filtered, so the first row for
            // that cost center and item id is returned whatever its type.
            return context.CostCenterItems.FirstOrDefault(x => x.CostCenterId == costCenterId && x.ItemId == itemId);
        }

        [ExceptionCallHandler]
        public List<CostCenterItemInfo> ListbyItem(int itemId, int projectId)
        {
            List<CostCenterItemInfo> lstCostcenterItems = new List<CostCenterItemInfo>();

            // The left join keeps every cost center of the project; those without the item get a
            // null Item.
            var q = from x in context.CostCenters
                    where context.CostCenterProjects.Where(y => y.ProjectId == projectId).Select(y => y.CostcenterId).Contains(x.Id)
                    join y in (from z in context.CostCenterItems
                               where z.ItemId == itemId
                               select z) on x.Id equals y.CostCenterId into m
                    from z in m.DefaultIfEmpty()
                    orderby x.Name
                    select new
                    {
                        CostCenterId = x.Id,
                        CostcenterName = x.Name,
                        CostcenterCode = x.Code,
                        Item = z
                    };

            foreach (var cost in q.ToList())
            {
                CostCenterItemInfo costCenterItem = new CostCenterItemInfo();
                costCenterItem.CostCenterId = cost.CostCenterId;
                costCenterItem.CostCenterName = cost.CostcenterName;
                costCenterItem.CostCenterCode = cost.CostcenterCode;
                // For a cost center without the item, Id, ItemId, ItemType and Percentage keep the
                // new object's defaults.
                if (cost.Item != null)
                {
                    costCenterItem.Id = cost.Item.Id;
                    costCenterItem.ItemId = cost.Item.ItemId;
                    costCenterItem.ItemType = cost.Item.ItemType;
                    costCenterItem.Percentage = cost.Item.Percentage;
                }

                lstCostcenterItems.Add(costCenterItem);
            }

            return lstCostcenterItems;
        }

        [ExceptionCallHandler]
        public List<CostCenterItemInfo> ListbyItem(int itemId, RenlazaType itemType)
        {
            // The inner join returns only existing rows of that item and type, ordered by cost
            // center name.
            var q = from x in context.CostCenterItems
                    where x.ItemId == itemId && x.ItemType == itemType
                    join z in context.CostCenters on x.CostCenterId equals z.Id
                    orderby z.Name
                    select new
                    {
                        x,
                        z.Name,
                        z.Code
                    };

            // ToList runs the query first, so CostCenterItemInfo, a mapped entity, is built in
            // memory, which LINQ to Entities would not allow.
            return q.ToList()
                .Select(z => new CostCenterItemInfo
                {
                    CostCenterId = z.x.CostCenterId,
                    CostCenterName = z.Name,
                    CostCenterCode = z.Code,
                    Id = z.x.Id,
                    ItemId = z.x.ItemId,
                    ItemType = z.x.ItemType,
                    Percentage = z.x.Percentage
                })
                .ToList();
        }
    }
}
