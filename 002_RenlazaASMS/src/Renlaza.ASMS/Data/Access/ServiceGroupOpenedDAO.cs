using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Entities;
using Renlaza.Common.Exceptions;
using System.Collections.Generic;
using System.Linq;

namespace Renlaza.ASMS.Data.Access
{
    /// <summary>
    /// Clase para acceder a la entidad ServiceGroupOpened
    /// </summary>
    public class ServiceGroupOpenedDAO : BaseDAO<ServiceGroupOpenedInfo, BaseContext>
    {
        #region Constructor

        public ServiceGroupOpenedDAO(BaseContext context) : base(context) { }

        #endregion





        /// <summary>
        /// Metodo para agragar una relacion entre un grupo de trabajo y un servicio
        /// </summary>
        /// <param name="serviceId">identificador del servicio</param>
        /// <param name="groupId">identificador del grupo de trabajo</param>
        /// <param name="profileId">identificador del perfil</param>
        public void Add(int serviceId, int groupId, int profileId)
        {
            // Service comes first here, unlike ServiceGroupClosedDAO.Add. All three are int, so
            // swapped arguments compile without warning.
            Add(new ServiceGroupOpenedInfo { GroupId = groupId, ServiceId = serviceId, ProfileId = profileId });
        }





        /// <summary>
        /// Metodo para eliminar una relacion entre un grupo de trabajo y un servicio
        /// </summary>
        /// <param name="serviceId">identificador del servicio</param>
        /// <param name="groupId">identificador del grupo de trabajo</param>
        /// <param name="profileId">identificador del perfil</param>
        public void Delete(int serviceId, int groupId, int profileId)
        {
            // The profile id is set along with group and service, so the same pair under another
            // profile is a different instance.
            Delete(new ServiceGroupOpenedInfo { GroupId = groupId, ServiceId = serviceId, ProfileId = profileId });
        }





        /// <summary>
        /// Metodo para eliminar relaciones entre grupos de trabajo y un servicio 
        /// </summary>
        /// <param name="serviceId">identificador del servicio</param>
        public void DeletebyService(int serviceId)
        {
            // RemoveRange enumerates the query, loading the matching rows before marking them
            // deleted. A service with no rows removes nothing.
            context.ServiceGroupOpeneds.RemoveRange(context.ServiceGroupOpeneds.Where(x => x.ServiceId == serviceId));
            // This commits at once and also saves any other pending change tracked by the same
            // context.
            context.SaveChanges();
        }





        /// <summary>
        /// Metodo para obtener todos los grupos de trabajo de un servicio
        /// </summary>
        /// <param name="serviceId">identificador del servicio</param>
        public List<ServiceGroupOpenedInfo> ListbyService(int serviceId)
        {
            // Filters on ServiceId only, so rows for every group and profile of the service come
            // back.
            return List(x => x.ServiceId == serviceId);
        }
    }
}
