/*
 * Reads and deletes a rule's actions through BaseContext. List joins each action to its action
 * type to fill Name. ListbyRule narrows that list to one rule and sorts it by Order. GetOrder
 * reports the highest Order so far, and DeletebyRule removes every action of a rule and saves at
 * once.
 */
using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Exceptions;
using Renlaza.Common.Exceptions;
using System.Collections.Generic;
using System.Linq;

namespace Renlaza.ASMS.Data.Access
{
    public class RuleActionDAO : BaseDAO<RuleActionInfo, BaseContext>
    {
        public RuleActionDAO(BaseContext context)
            : base(context)
        {
        }

        public void Delete(int id)
        {
            // Passes a new instance that carries only the key, so its other fields stay at their
            // defaults.
            Delete(new RuleActionInfo { Id = id });
        }

        public List<RuleActionInfo> ListbyRule(int ruleId)
        {
            var list = List(x => x.RuleId == ruleId).OrderBy(x => x.Order).ToList();
            return list;
        }

        [ExceptionCallHandler(PolicyType.BusinessPolicy)]
        public override List<RuleActionInfo> List(System.Linq.Expressions.Expression<System.Func<RuleActionInfo, bool>> filter = null)
        {
            if (filter == null)
            {
                // A null filter becomes match-all, so List() returns every action that has a
                // matching type.
                filter = x => true;
            }

            // This is an inner join, so an action whose TypeId has no RuleActionType row is left
            // out. The int? casts give both sides the same type.
            var list = from x in context.RuleActions.Where(filter)
                       join y in context.RuleActionTypes on (int?)x.TypeId equals (int?)y.Id
                       select new { x, y.Name };

            // The query runs at ToList and the copy then happens in memory. Only Id, Name, RuleId,
            // TypeId and Order are filled.
            return list.ToList().Select(z => new RuleActionInfo { Id = z.x.Id, Name = z.Name, RuleId = z.x.RuleId, TypeId = z.x.TypeId, Order = z.x.Order }).ToList();
        }

        [ExceptionCallHandler(PolicyType.BusinessPolicy)]
        public void DeletebyRule(int ruleId)
        {
            context.RuleActions.RemoveRange(context.RuleActions.Where(x => x.RuleId == ruleId));
            // Commits at once, together with any other pending changes on the shared context.
            context.SaveChanges();
        }

        /// <summary>
        /// retorna el orden maximo de las acciones de la regla
        /// </summary>
        /// <param name="ruleId">id del rule </param>
        /// <returns>orden maximo</returns>
        [ExceptionCallHandler(PolicyType.BusinessPolicy)]
        public int GetOrder(int ruleId)
        {
            var order = 0;
            // Max over the nullable Order yields null when the rule has no actions. For example,
            // orders 1 and 3 give 3, and no actions give 0.
            var max = context.RuleActions.Where(x => x.RuleId == ruleId).Max(x => x.Order);

            if (max.HasValue)
            {
                order = max.Value;
            }

            return order;
        }
    }
}
