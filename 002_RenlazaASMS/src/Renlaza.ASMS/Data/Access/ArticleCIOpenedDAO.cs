/*
 * Provides data access for ArticleCIOpenedInfo records purely through inherited RelationDAO
 * members, using the supplied BaseContext.
 */
using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Entities;

namespace Renlaza.ASMS.Data.Access
{
    public class ArticleCIOpenedDAO : RelationDAO<ArticleCIOpenedInfo, BaseContext>
    {
        #region Constructors

        public ArticleCIOpenedDAO(BaseContext context) : base(context)
        {
        }

        #endregion
    }
}
