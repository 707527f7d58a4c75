using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Entities;
using System.Collections.Generic;

namespace Renlaza.ASMS.Data.Access
{
    /// <summary>
    /// Acceso a datos de los valores de los campos guardados en las líneas base.
    /// </summary>
    public class FieldHistoryDataDAO : BaseDAO<FieldHistoryDataInfo, BaseContext>
    {
        /// <summary>
        /// Inicializa una nueva instancia de la clase <see cref="FieldHistoryDataDAO"/>.
        /// </summary>
        /// <param name="context">Contexto de datos</param>
        public FieldHistoryDataDAO(BaseContext context) : base(context)
        {
        }

        /// <summary>
        /// Lista los valores de los campos de un registro en una línea base.
        /// </summary>
        /// <param name="itemId">Identificador del registro</param>
        /// <param name="type">Tipo de registro</param>
        /// <param name="baselineId">Identificador de la línea base</param>
        /// <returns>Lista de valores</returns>
        public List<FieldHistoryDataInfo> ListbyBaseLine(int itemId, RenlazaType type, int baselineId)
        {
            return List(x => x.ItemId == itemId && x.Type == type && x.BaseLineId == baselineId);
        }
    }
}
