/*
 * Gives routing manual records the generic base's shared data-access operations, bound to
 * BaseContext, and adds nothing of its own.
 */
using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Entities;
using System.Linq.Expressions;

namespace Renlaza.ASMS.Data.Access
{
    public class RoutingManualDAO : BaseDAO<RoutingManualInfo, BaseContext>
    {
        public RoutingManualDAO(BaseContext context)
            : base(context)
        {
        }
    }
}
