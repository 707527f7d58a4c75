using System.Collections.Generic;
using System.Data.Entity.Migrations;
using System.Data.Entity;
using System.Linq.Expressions;
using Renlaza.QUAMELIO.Entities;
using Renlaza.ASMS.Data.Access;
using Renlaza.QUAMELIO.Data.Context;

namespace Renlaza.QUAMELIO.Data.Access
{
    /// <summary>
    /// Access DB class for the closed Service Stages
    /// </summary>
    public class ServiceStageClosedDAO : BaseDAO<ServiceStageClosedInfo, QUAMELIOContext>
    {

        #region Constructor

        /// <summary>
        /// Constructor with context
        /// </summary>
        /// <param name="context">DB context</param>
        public ServiceStageClosedDAO(QUAMELIOContext context)
            : base(context)
        {
        }

        #endregion

               /// <summary>
        /// List the closed Service Stages by service Id
        /// </summary>
        /// <param name="serviceId">service Id</param>
        /// <returns>Colection of Renlaza.QUAMELIO.Entities.ServiceStageClosedInfo</returns>
        public List<ServiceStageClosedInfo> ListbyService(int serviceId)
        {
            // Only ServiceId is compared. An unknown serviceId is passed on to the base List as it
            // is, and no check is made here.
            return this.List(x => x.ServiceId == serviceId);
        }
 
           }
}
