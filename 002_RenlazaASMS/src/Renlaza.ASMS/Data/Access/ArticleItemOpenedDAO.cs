/*
 * Provides data access for ArticleItemOpenedInfo records; every operation is inherited from
 * RelationDAO over the given BaseContext.
 */
using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Entities;

namespace Renlaza.ASMS.Data.Access
{
    public class ArticleItemOpenedDAO : RelationDAO<ArticleItemOpenedInfo, BaseContext>
    {
        #region Constructors

        public ArticleItemOpenedDAO(BaseContext context) : base(context)
        {
        }

        #endregion
    }
}
