using System.Collections.Generic;
using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Entities;

namespace Renlaza.ASMS.Data.Access
{
    /// <summary>
    /// Acceso a datos de los tiempos de los items cerrados.
    /// </summary>
    public class TimeClosedDataDAO : BaseDAO<TimeClosedDataInfo, BaseContext>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TimeClosedDataDAO"/> class.
        /// </summary>
        /// <param name="context">The context.</param>
        public TimeClosedDataDAO(BaseContext context) : base(context)
        {
        }

        /// <summary>
        /// Lista los tiempos de un item cerrado.
        /// </summary>
        /// <param name="itemId">Id del item</param>
        /// <param name="type">Tipo del item</param>
        /// <returns>Tiempos del item</returns>
        public List<TimeClosedDataInfo> ListbyItem(int itemId, RenlazaType type)
        {
            return List(x => x.ItemId == itemId && x.Type == type);
        }
    }
}
