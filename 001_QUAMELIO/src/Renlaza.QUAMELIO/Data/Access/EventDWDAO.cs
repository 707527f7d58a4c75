using System.Linq;
using Renlaza.QUAMELIO.Data.Context;
using Renlaza.QUAMELIO.Entities;
using System.Collections.Generic;

namespace Renlaza.QUAMELIO.Data.Access
{
    /// <summary>
    /// EventDWDAO
    /// </summary>
    public class EventDWDAO : EventDAO<EventDWInfo>
    {
        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="context">Contexto de base de datos</param>
        public EventDWDAO(QUAMELIOContext context) : base(context)
        {
        }
        #endregion

        #region Miembros

        /// <summary>
        /// Obtiene el último EventDW.
        /// </summary>
        /// <param name="id">Id event</param>
        /// <returns>EventDW</returns>
        public EventDWInfo GetLast(int id)
        {
            // An Id can have several rows, and the newest by ModifiedDate is returned. Returns
            // null when none exist. Which row wins is unspecified if ModifiedDate ties.
            return context.EventsDW.Where(x => x.Id == id).OrderByDescending(x => x.ModifiedDate).FirstOrDefault();
        }

        /// <summary>
        /// Obtiene una colección de EventDW filtrados por Id.
        /// </summary>
        /// <param name="id">id</param>
        /// <returns>Colección de EventDW filtrados.</returns>
        public List<EventDWInfo> ListbyId(int id)
        {
            // Returns every stored row for the Id, in no set order, or an empty list.
            return context.EventsDW.Where(x => x.Id == id).ToList();
        }

        #endregion
    }
}
