using Renlaza.QUAMELIO.Data.Context;
using Renlaza.QUAMELIO.Entities;
using Renlaza.ASMS.Data.Access;
using System.Collections.Generic;
using System.Linq;

namespace Renlaza.QUAMELIO.Data.Access
{
    /// <summary>
    /// Acceso a datos de los detalles (costos y precios) de los modelos de costos
    /// </summary>
    public class CostModelDetailDAO : BaseDAO<CostModelDetailInfo, QUAMELIOContext>
    {
        /// <summary>
        /// Contructor principal
        /// </summary>
        /// <param name="context">Recibe el contexto</param>
        public CostModelDetailDAO(QUAMELIOContext context)
            : base(context)
        {
        }

        /// <summary>
        /// Eliminar registro por el Id
        /// </summary>
        /// <param name="id">Recibe el id a eliminar</param>
        public void Delete(int id)
        {
            Delete(new CostModelDetailInfo { Id = id });
        }

        /// <summary>
        /// Elimina los detalles de un modelo de costos
        /// </summary>
        /// <param name="modelId">Id del modelo</param>
        public void DeletebyModel(int modelId)
        {
            context.CostModelDetails.RemoveRange(context.CostModelDetails.Where(x => x.ModelId == modelId));
            context.SaveChanges();
        }

        /// <summary>
        /// Lista los detalles de un modelo de costos
        /// </summary>
        /// <param name="modelId">Id del modelo</param>
        /// <returns>Lista de detalles</returns>
        public List<CostModelDetailInfo> ListbyModel(int modelId)
        {
            return List(x => x.ModelId == modelId);
        }

        /// <summary>
        /// Lista los detalles de un tipo de un modelo de costos
        /// </summary>
        /// <param name="modelId">Id del modelo</param>
        /// <param name="type">Tipo de detalle</param>
        /// <returns>Lista de detalles</returns>
        public List<CostModelDetailInfo> ListbyModel(int modelId, CostModelDetailType type)
        {
            return List(x => x.ModelId == modelId && x.Type == type);
        }

        /// <summary>
        /// Lista los detalles de un tipo de un modelo de costos para un tipo de modelo (costo o precio) y de registro
        /// </summary>
        /// <param name="modelId">Id del modelo</param>
        /// <param name="type">Tipo de detalle</param>
        /// <param name="modelType">Costo o precio</param>
        /// <param name="itemType">Servicio o caso</param>
        /// <returns>Lista de detalles</returns>
        public List<CostModelDetailInfo> ListbyModel(int modelId, CostModelDetailType type, CostModelType modelType, CostModelItemType itemType)
        {
            return List(x => x.ModelId == modelId && x.Type == type && x.ModelType == modelType && x.ItemType == itemType);
        }
    }
}
