using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Renlaza.QUAMELIO.Data.Context;
using Renlaza.ASMS.Data.Access;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Exceptions;
using Renlaza.Common.Exceptions;

namespace Renlaza.QUAMELIO.Data.Access
{
    /// <summary>
    /// Clase de acceso a datos de los tipos de tarea
    /// </summary>
    public class ServiceTypeDAO : BaseDAO<ServiceTypeInfo, QUAMELIOContext>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ServiceTypeDAO" /> class.
        /// </summary>
        /// <param name="context">The context.</param>
        public ServiceTypeDAO(QUAMELIOContext context)
            : base(context)
        {
        }

        /// <summary>
        /// Deletes the specified service identifier.
        /// </summary>
        /// <param name="serviceId">The service identifier.</param>
        /// <param name="type">The type.</param>
        public void Delete(int serviceId, RenlazaType type)
        {
            // The stub sets only ServiceId and Type, so these two values alone must identify the
            // row to delete.
            Delete(new ServiceTypeInfo()
            {
                ServiceId = serviceId,
                Type = type
            });
        }

        /// <summary>
        /// Deletes the by service.
        /// </summary>
        /// <param name="serviceId">The service identifier.</param>
        [ExceptionCallHandler]
        public void DeletebyService(int serviceId)
        {
            // Marks every type row of the service for removal in one call; a service with no rows
            // removes nothing.
            this.context.ServiceTypes.RemoveRange(this.context.ServiceTypes.Where(x => x.ServiceId == serviceId));
            // Saves here, so the removal is committed at once rather than waiting for the caller
            // to save.
            this.context.SaveChanges();
        }

        /// <summary>
        /// Obtiene los tipos de tarea
        /// </summary>
        /// <param name="serviceId">id de tarea</param>
        /// <param name="type">tipo de tarea</param>
        /// <returns>Entidad de tipo servicio</returns>
        public ServiceTypeInfo GetType(int serviceId, RenlazaType type)
        {
            // Returns null when the service has no row of that type; with no ordering, which
            // duplicate is returned is not fixed.
            return this.context.ServiceTypes.FirstOrDefault(x => x.ServiceId == serviceId && x.Type == type);
        }

        /// <summary>
        /// Lists the by service.
        /// </summary>
        /// <param name="serviceId">The service identifier.</param>
        /// <returns>List of instances of ServiceTypeInfo.</returns>
        public List<ServiceTypeInfo> ListbyService(int serviceId)
        {
            return this.List(x => x.ServiceId == serviceId);
        }
    }
}
