/*
 * Binds the shared BaseDAO to ConcurrencyInfo over a BaseContext, with no extra queries.
 */
using Renlaza.ASMS.Entities;

namespace Renlaza.ASMS.Data.Access
{
    public class ConcurrencyDAO : BaseDAO<ConcurrencyInfo, Context.BaseContext>
    {
        public ConcurrencyDAO(Context.BaseContext context) : base(context) { }
    }
}
