/*
 * Data access for stage-opened records of a service: lists them through the base List filter and
 * deletes every record belonging to one service.
 */
using Renlaza.ASMS.Data.Access;
using Renlaza.ASMS.Data.Context;
using Renlaza.QUAMELIO.Data.Context;
using Renlaza.QUAMELIO.Entities;
using System.Collections.Generic;
using System.Linq;
using Renlaza.ASMS.Exceptions;

namespace Renlaza.QUAMELIO.Data.Access
{
    public class ServiceStageOpenedDAO : BaseDAO<ServiceStageOpenedInfo, QUAMELIOContext>
    {
        public ServiceStageOpenedDAO(QUAMELIOContext context) : base(context)
        {
        }


        public List<ServiceStageOpenedInfo> ListbyService(int serviceId)
        {
            return List(x => x.ServiceId == serviceId);
        }

        [ExceptionCallHandlerAttribute()]
        public void DeletebyService(int serviceId)
        {
            // Removes all matching rows as one range and then saves; a service with no rows leaves
            // the store unchanged.
            context.ServiceStageOpeneds.RemoveRange(context.ServiceStageOpeneds.Where(x => x.ServiceId == serviceId));
            context.SaveChanges();
        }
    }
}
