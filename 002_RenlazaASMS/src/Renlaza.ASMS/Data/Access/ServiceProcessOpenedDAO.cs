using System.Collections.Generic;
using Renlaza.Common.Exceptions;
using Renlaza.ASMS.Entities;
using System.Data.Entity;
using Renlaza.ASMS.Data.Context;

namespace Renlaza.ASMS.Data.Access
{
    /// <summary>
    /// Acceso de datos para la relacion ServiceProcessOpenedInfo
    /// </summary>
    public class ServiceProcessOpenedDAO : RelationDAO<ServiceProcessOpenedInfo, BaseContext>
    {
        #region Constructor

        /// <summary>
        /// Service acts as the parent of this relation and process as the child, mirroring
        /// ServiceProcessClosedDAO.
        /// </summary>
        public ServiceProcessOpenedDAO(BaseContext context) : base(context) { }

        #endregion





        /// <summary>
        /// Metodo para obtener todos los procesos de un servicio
        /// </summary>
        /// <param name="serviceId">identificador del servicio</param>
        public List<ServiceProcessOpenedInfo> ListbyService(int serviceId)
        {
            // The service id is passed as the parent key of the relation.
            return ListbyParent(serviceId);
        }

        

        

        /// <summary>
        /// Metodo para obtener todos los procesos de la relacion de procesos
        /// </summary>
        /// <param name="processId">identificador del proceso</param>
        public List<ServiceProcessOpenedInfo> ListbyProcess(int processId)
        {
            // The process id is passed as the child key, not the service id.
            return ListbyChild(processId);
        }
    }
}
