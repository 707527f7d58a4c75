/*
 * Provides data access for ArticleItemClosedInfo records; every operation is inherited from
 * RelationDAO over the given BaseContext.
 */
using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Entities;

namespace Renlaza.ASMS.Data.Access
{
    public class ArticleItemClosedDAO : RelationDAO<ArticleItemClosedInfo, BaseContext>
    {
        #region Constructors

        public ArticleItemClosedDAO(BaseContext context) : base(context)
        {
        }

        #endregion
    }
}
