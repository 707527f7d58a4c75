using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Exceptions;
using System.Collections.Generic;
using System.Linq;

namespace Renlaza.ASMS.Data.Access
{
    /// <summary>
    /// Propiedades y métodos del data access para un parámetro de acción
    /// </summary>
    public class RuleParamDAO : BaseDAO<RuleParamInfo, BaseContext>
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="context">contexto</param>
        public RuleParamDAO(BaseContext context)
            : base(context)
        { }

        /// <summary>
        /// Obtiene la lista de parámetros de una acción
        /// </summary>
        /// <param name="actionId">Id de la acción</param>
        /// <returns>Lista de registros</returns>
        public List<RuleParamInfo> ListbyAction(int actionId)
        {
            return List(x => x.ActionId == actionId);
        }

        /// <summary>
        /// Elimina la lista de parámetros de una acción
        /// </summary>
        /// <param name="actionId">Id de la acción</param>
        [ExceptionCallHandler(Common.Exceptions.PolicyType.BusinessExceptionHandling)]
        public void DeletebyAction(int actionId)
        {
            context.RuleParams.RemoveRange(context.RuleParams.Where(x => x.ActionId == actionId));
            context.SaveChanges();
        }

        /// <summary>
        /// Elimina la lista de parámetros de las acciones de una regla
        /// </summary>
        /// <param name="ruleId">Id de la regla</param>
        [ExceptionCallHandler(Common.Exceptions.PolicyType.BusinessExceptionHandling)]
        public void DeletebyRule(int ruleId)
        {
            context.RuleParams.RemoveRange(context.RuleParams.Where(x => context.RuleActions.Where(y => y.RuleId == ruleId).Select(y => y.Id).Contains(x.ActionId)));
            context.SaveChanges();
        }
    }
}
