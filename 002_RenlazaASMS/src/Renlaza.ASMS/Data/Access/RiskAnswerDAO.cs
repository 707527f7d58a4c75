#region Using

using System.Collections.Generic;
using System.Linq;
using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Entities;

#endregion

namespace Renlaza.ASMS.Data.Access
{
    /// <summary>
    /// Clase de acceso a datos de las respuestas de riesgo.
    /// </summary>  
    public class RiskAnswerDAO : BaseDAO<RiskAnswerInfo, BaseContext>
    {
        public RiskAnswerDAO(BaseContext context)
            : base(context)
        {

        }

        ///<summary>
        ///Metodo que se encarga de eliminar una respuesta de riesgo por id.
        ///</summary>
        ///<param name="Id">Identificador de la respuesta de riesgo.</param>
        public void Delete(int Id)
        {
            var riskAnswer = new RiskAnswerInfo
            {
                Id = Id
            };
            Delete(riskAnswer);
        }

        /// <summary>
        /// Metodo que se encarga de hacer una consulta a la tabla RiskAnswers y retornar una lista de respuestas de acuerdo al codigo de un item.
        /// </summary>
        /// <param name="itemId">Identificador del item.</param>
        /// <returns>Listado de respuestas del item.</returns>
        public List<RiskAnswerInfo> ListbyItem(int itemId)
        {
            return List(x => x.ItemId == itemId).ToList();
        }
        /// <summary>
        /// Metodo que se encarga de hacer una consulta a la tabla RiskAnswers y retornar una lista de respuestas de acuerdo al codigo de un item,
        /// limitada a las preguntas de riesgos con el estado indicado.
        /// </summary>
        /// <param name="itemId">Identificador del item.</param>
        /// <param name="statusId">Identificador del estado del riesgo.</param>
        /// <returns>Listado de respuestas del item.</returns>
        public List<RiskAnswerInfo> ListbyItem(int itemId, int statusId)
        {
            // Keeps answers for the item whose question belongs to a risk in the given status. The
            // inner query finds the risk Ids with that status, the middle one finds their question
            // Ids, and each answer's QuestionId is tested against those.
            return List(x => x.ItemId == itemId &&
                       context.RiskQuestions.Where(y => context.Risks.Where(r => r.StatusId == statusId).Select(r => r.Id).Contains(y.RiskId.Value))
                           .Select(y => y.Id).Contains(x.QuestionId.Value)).ToList();

        }
    }
}
