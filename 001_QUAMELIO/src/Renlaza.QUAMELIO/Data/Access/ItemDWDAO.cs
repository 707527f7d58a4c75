using System.Linq;
using Renlaza.QUAMELIO.Data.Context;
using Renlaza.QUAMELIO.Entities;
using System.Collections.Generic;

namespace Renlaza.QUAMELIO.Data.Access
{
    /// <summary>
    /// ItemDWDAO
    /// </summary>
    public class ItemDWDAO : ItemDAO<ItemDWInfo>
    {
        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="context">Contexto de base de datos</param>
        public ItemDWDAO(QUAMELIOContext context) : base(context)
        {
        }
        #endregion

        #region Miembros

        /// <summary>
        /// Obtiene el último ItemDW.
        /// </summary>
        /// <param name="id">Id item</param>
        /// <returns>ItemDW</returns>
        public ItemDWInfo GetLast(int id)
        {
            // An Id can have several rows, and the newest by ModifiedDate is returned. Returns
            // null when none exist. Which row wins is unspecified if ModifiedDate ties.
            return context.ItemsDW.Where(x => x.Id == id).OrderByDescending(x => x.ModifiedDate).FirstOrDefault();
        }

        /// <summary>
        /// Obtiene una colección de ItemDW filtrados por Id.
        /// </summary>
        /// <param name="id">id</param>
        /// <returns>Colección de ItemDW filtrados.</returns>
        public List<ItemDWInfo> ListbyId(int id)
        {
            // Returns every stored row for the Id, in no set order, or an empty list.
            return context.ItemsDW.Where(x => x.Id == id).ToList();
        }

        #endregion
    }
}
