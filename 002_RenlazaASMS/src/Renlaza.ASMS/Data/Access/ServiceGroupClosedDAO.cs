using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Entities;
using Renlaza.Common.Exceptions;
using System.Collections.Generic;

namespace Renlaza.ASMS.Data.Access
{
    /// <summary>
    /// Clase para acceder a la entidad de ServiceGroupClosed
    /// </summary>
    public class ServiceGroupClosedDAO : BaseDAO<ServiceGroupClosedInfo, BaseContext>
    {
        #region Constructor

        public ServiceGroupClosedDAO(BaseContext context) : base(context) { }

        #endregion





        /// <summary>
        /// Metodo para agregar un grupo de trabajo a un servicio
        /// </summary>
        /// <param name="groupId">identificador del grupo de trabajo</param>
        /// <param name="serviceId">identificador del servicio</param>
        public void Add(int groupId, int serviceId)
        {
            // The order here is group then service, the reverse of ServiceGroupOpenedDAO.Add. Both
            // are int, so a swapped call still compiles.
            Add(new ServiceGroupClosedInfo { GroupId = groupId, ServiceId = serviceId});
        }





        /// <summary>
        /// Metodo echo para borrar un grupo de trabajo de un servicio
        /// </summary>
        /// <param name="groupId">identificador del grupo de trabajo</param>
        /// <param name="serviceId">identificador del servicio</param>
        public void Delete(int groupId, int serviceId)
        {
            // Only the group and service ids are set on the instance handed to the base Delete.
            Delete(new ServiceGroupClosedInfo { GroupId = groupId, ServiceId = serviceId });
        }





        /// <summary>
        /// Metodo para obtener los grupos de trabajo activos de un servicio
        /// </summary>
        public List<ServiceGroupClosedInfo> ListbyService(int serviceId)
        {
            // Filters on ServiceId alone; nothing here limits the result to active groups.
            return List(x => x.ServiceId == serviceId);
        }
    }
}
