/*
 * Provides data access for ArticleCIClosedInfo records purely through inherited RelationDAO
 * members, using the supplied BaseContext.
 */
using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Entities;

namespace Renlaza.ASMS.Data.Access
{
    public class ArticleCIClosedDAO : RelationDAO<ArticleCIClosedInfo, BaseContext>
    {
        #region Constructors

        public ArticleCIClosedDAO(BaseContext context) : base(context)
        {
        }

        #endregion
    }
}
