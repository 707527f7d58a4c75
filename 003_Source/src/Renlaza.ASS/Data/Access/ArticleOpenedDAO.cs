/*
 * Specializes the generic article data access base for the opened-article entity type.
 */
namespace Renlaza.ASS.Data.Access
{
    using Renlaza.ASS.Data.Context;

    public partial class ArticleOpenedDAO : ArticleDAO<Entities.ArticleOpenedInfo>
    {
        /// <summary>
        /// Hands the context straight to the base constructor with no other setup.
        /// </summary>
        public ArticleOpenedDAO(ASSContext context) 
            : base(context)
        {
        }
    }
}
