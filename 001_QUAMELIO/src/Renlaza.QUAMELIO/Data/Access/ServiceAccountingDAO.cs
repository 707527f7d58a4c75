/*
 * Reads and deletes per-service accounting rows through the shared context; each row is matched by
 * service and item type, and Get returns the first match, or null when none exists.
 */
using Renlaza.QUAMELIO.Data.Context;
using Renlaza.QUAMELIO.Entities;
using Renlaza.ASMS.Data.Access;
using System.Linq;
using System.Linq.Expressions;
using System.Collections.Generic;

namespace Renlaza.QUAMELIO.Data.Access
{
    public class ServiceAccountingDAO : BaseDAO<ServiceAccountingInfo, QUAMELIOContext>
    {
        /// <summary>
        /// Constructor of the class ServiceAccountingDAO
        /// </summary>
        /// <param name="context"></param>
        public ServiceAccountingDAO(QUAMELIOContext context) : base(context) 
        { 
        }

        public void Delete(int id)
        {
            // Builds a stub that carries only the key, so no row is read before the delete.
            this.Delete(new ServiceAccountingInfo { Id = id });
        }

        public ServiceAccountingInfo Get(int serviceId, Renlaza.ASMS.Entities.RenlazaType itemType)
        {
            return context.ServiceAccounting.FirstOrDefault(x => x.ServiceId == serviceId && x.ItemType == itemType);
        }

        public List<ServiceAccountingInfo> ListbyService(int serviceId)
        {
            return this.List(x => x.ServiceId == serviceId);
        }

    }
}
