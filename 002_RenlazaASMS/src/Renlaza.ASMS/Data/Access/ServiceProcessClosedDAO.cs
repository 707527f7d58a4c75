using System.Collections.Generic;
using Renlaza.Common.Exceptions;
using Renlaza.ASMS.Entities;
using System.Data.Entity;
using Renlaza.ASMS.Data.Context;


namespace Renlaza.ASMS.Data.Access
{
    /// <summary>
    /// Acceso de datos para la relacion ServiceProcessClosedInfo
    /// </summary>
    public class ServiceProcessClosedDAO : RelationDAO<ServiceProcessClosedInfo, BaseContext>
    {
        #region Constructor

        /// <summary>
        /// Service acts as the parent of this relation and process as the child.
        /// ServiceProcessOpenedDAO maps the same way.
        /// </summary>
        public ServiceProcessClosedDAO(BaseContext context) : base(context) { }

        #endregion




        /// <summary>
        /// Metodo para obtener todos los procesos deshabilitados de un servicio
        /// </summary>
        /// <param name="serviceId">identificador del servicio</param>
        public List<ServiceProcessClosedInfo> ListbyService(int serviceId)
        {
            // The service id is passed as the parent key of the relation.
            return ListbyParent(serviceId);
        }





        /// <summary>
        /// Metodo para obtner todos los procesos de la relacion de procesos deshabilitados
        /// </summary>
        /// <param name="processId">identificador del proceso</param>
        public List<ServiceProcessClosedInfo> ListbyProcess(int processId)
        {
            // The process id is passed as the child key, not the service id.
            return ListbyChild(processId);
        }
    }
}
