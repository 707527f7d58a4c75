#region Using

using System.Collections.Generic;
using System.Linq;
using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Entities;
using System;
using Renlaza.ASMS.Exceptions;

#endregion

namespace Renlaza.ASMS.Data.Access
{
    /// <summary>
    /// Clase de acceso a datos de los riesgos.
    /// </summary>  
    public class RiskDAO : BaseDAO<RiskInfo, BaseContext>
    {
        public RiskDAO(BaseContext context)
            : base(context)
        {
        }

        ///<summary>
        ///Metodo que se encarga de eliminar un riesgo por id.
        ///</summary>
        ///<param name="riskId">Identificador del riesgo.</param>
        public void Delete(int riskId)
        {
            // Only the key is set here. The row is not loaded before it is handed to Delete.
            var risk = new RiskInfo
            {
                Id = riskId
            };
            Delete(risk);
        }

        [ExceptionCallHandler]
        public virtual RiskInfo GetbyModel(int modelId, int statusId)
        {
            // FirstOrDefault returns null when nothing matches. There is no ordering, so if
            // several risks match, this query does not fix which one is returned.
            return context.Risks.Where(x => x.ModelId == modelId && x.StatusId == statusId).FirstOrDefault();
        }

        [ExceptionCallHandler]
        public virtual RiskInfo GetbyStatus(int statusId)
        {
            // Returns null when no risk has this status. With several matches and no ordering, the
            // one returned is not fixed here.
            return context.Risks.Where(x => x.StatusId == statusId).FirstOrDefault();
        }

        /// <summary>
        /// Se sobreescribe el método "List", aplicando los filtros(de existir) y agregando
        /// información adicional obtenida de otras entidades.
        /// </summary>
        /// <param name="filter">definición del filtro</param>
        /// <returns>Lista de entidades</returns>
        [ExceptionCallHandler]
        public override List<RiskInfo> List(System.Linq.Expressions.Expression<Func<RiskInfo, bool>> filter = null)
        {
            // A null filter becomes an always-true predicate, so every risk is listed.
            if (filter == null)
            {
                filter = x => true;
            }

            // Both joins are inner joins, so a risk whose StatusId or ModelId has no matching
            // Status or Model row is left out of the result.
            var result = context.Risks.Where(filter)
                .Join(context.Status,
                    risk => risk.StatusId,
                    sta => sta.Id,
                    (risk, sta) => new { risk, StatusName = sta.Name, StringStatusColor = sta.BackgroundColorRgb })
                .Join(context.Models,
                    risk => risk.risk.ModelId,
                    model => model.Id,
                    (risk, model) => new { risk, ModelName = model.Name });

            // The query runs at this ToList. Each RiskInfo is then built in memory, adding the
            // status name, colour and model name from the joined rows.
            return result.ToList()
                .Select(y => new RiskInfo
                {
                    Id = y.risk.risk.Id,
                    Name = y.risk.risk.Name,
                    LowRange = y.risk.risk.LowRange,
                    HighRange = y.risk.risk.HighRange,
                    ModelId = y.risk.risk.ModelId,
                    ModelName = y.ModelName,
                    StatusId = y.risk.risk.StatusId,
                    StatusName = y.risk.StatusName,
                    Description = y.risk.risk.Description,
                    StringStatusColor = y.risk.StringStatusColor
                })
                .ToList();
        }

        /// <summary>
        /// Metodo que se encarga de hacer una consulta a la tabla risk y retornar una lista de riesgos de acuerdo al codigo del modelo.
        /// </summary>
        /// <param name="modelId">Codigo del modelo.</param>
        /// <returns>Listado de riesgos.</returns>
        public List<RiskInfo> ListbyModel(int modelId)
        {
            // This goes through the overridden List, so the joins and their exclusions apply here
            // too.
            return List(x => x.ModelId == modelId);
        }
    }
}
