/*
 * Queries and deletes service bags, which carry a validity window, a state and a value with its
 * remaining amount. ListPending finds bags whose state no longer matches the clock, while SummAll
 * and ListActive look only at active bags whose window contains the given moment.
 */
using System;
using Renlaza.QUAMELIO.Entities;
using Renlaza.ASMS.Data.Access;
using Renlaza.ASMS.Entities;
using System.Linq;
using System.Collections.Generic;
using Renlaza.QUAMELIO.Data.Context;

namespace Renlaza.QUAMELIO.Data.Access
{
    public class ServiceBagDAO : BaseDAO<ServiceBagInfo, QUAMELIOContext>
    {
        /// <summary>
        /// Constructor of the class ServiceBagDAO
        /// </summary>
        /// <param name="context"></param>
        public ServiceBagDAO(QUAMELIOContext context) : base(context) 
        { 
        }

        public void Delete(int id)
        {
            this.Delete(new ServiceBagInfo { Id = id });
        }

        public List<ServiceBagInfo> ListbyService(int serviceId, RenlazaType itemType)
        {
            return this.List(x => x.ServiceId == serviceId && x.ItemType == itemType);
        }

        public List<ServiceBagInfo> ListbyService(int serviceId, RenlazaType itemType, ServiceBagType type)
        {
            return this.List(x => x.ServiceId == serviceId && x.ItemType == itemType && x.Type == type);
        }

        public List<ServiceBagInfo> SummAll(int serviceId, RenlazaType itemType, DateTime now)
        {
            // Both window ends are inclusive. Grouping by item type and bag type gives one total
            // row per bag type; for example, two active bags of one type with Value 10 and 5 and
            // Remaining 4 and 5 give Value 15 and Remaining 9. ToList runs the query before the
            // mapping into ServiceBagInfo.
            return context.ServiceBags.Where(x => x.ServiceId == serviceId && x.ItemType == itemType
                && x.StartDate <= now && x.EndDate >= now && x.State == ServiceBagState.Active)
                .GroupBy(x => new { x.ItemType, x.Type })
                .Select(x => new { ItemType = x.Key.ItemType, Type = x.Key.Type, Value = x.Sum(z => z.Value), Remaining = x.Sum(z => z.Remaining) }).ToList()
                .Select(z => new ServiceBagInfo { ItemType = z.ItemType, Type = z.Type, Value = z.Value, Remaining = z.Remaining }).ToList();
        }

        /// <summary>
        /// List all bags pendings to actives or unactives
        /// </summary>
        /// <param name="now"></param>
        /// <returns></returns>
        public List<ServiceBagInfo> ListPending(DateTime now)
        {
            // The first branch finds bags still Before whose start has arrived and whose end has
            // not; the second finds Active bags whose end has been reached.
            return this.List(x => (x.State == ServiceBagState.Before && x.StartDate <= now && x.EndDate > now) 
                || (x.State == ServiceBagState.Active && x.EndDate <= now));
        }

        public List<ServiceBagInfo> ListActive(int serviceId, RenlazaType itemType, DateTime now)
        {
            return context.ServiceBags.Where(x => x.ServiceId == serviceId && x.ItemType == itemType
                && x.StartDate <= now && x.EndDate >= now && x.State == ServiceBagState.Active).ToList();
        }

    }
}
