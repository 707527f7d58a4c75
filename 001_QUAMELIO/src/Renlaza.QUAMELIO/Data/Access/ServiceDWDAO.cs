using System.Linq;
using Renlaza.QUAMELIO.Data.Context;
using Renlaza.QUAMELIO.Entities;
using System.Collections.Generic;

namespace Renlaza.QUAMELIO.Data.Access
{
    /// <summary>
    /// Clase para acceso a datos de ServiceDWDAO
    /// </summary>
    public class ServiceDWDAO : ServiceDAO<ServiceDWInfo>
    {
        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="context">Contexto de base de datos</param>
        public ServiceDWDAO(QUAMELIOContext context) : base(context)
        {
        }
        #endregion

        #region Miembros

        /// <summary>
        /// Obtiene el último ServiceDW.
        /// </summary>
        /// <param name="id">Id service</param>
        /// <returns>ServiceDW</returns>
        public ServiceDWInfo GetLast(int id)
        {
            // An Id can have several rows, and the newest by ModifiedDate is returned. Returns
            // null when none exist. Which row wins is unspecified if ModifiedDate ties. The
            // context is not used to pick between rows.
            return context.ServicesDW.Where(x => x.Id == id).OrderByDescending(x => x.ModifiedDate).FirstOrDefault();
        }

        /// <summary>
        /// Obtiene una colección de ServiceDW filtrados por Id.
        /// </summary>
        /// <param name="id">id</param>
        /// <returns>Colección de ServiceDW filtrados.</returns>
        public List<ServiceDWInfo> ListbyId(int id)
        {
            // Returns every stored row for the Id, in no set order, or an empty list.
            return context.ServicesDW.Where(x => x.Id == id).ToList();
        }

        #endregion
    }
}
