using System;
using System.Linq;
using System.Linq.Expressions;
using Renlaza.ASMS.Entities;
using Renlaza.ASS.Data.Context;
using Renlaza.ASS.Entities;
using System.Collections.Generic;
using Renlaza.ASMS.Data.Access;

namespace Renlaza.ASS.Data.Access
{
    /// <summary>
    /// Class ArticleOpenedDAO
    /// All data access to Article functions
    /// </summary>
    public partial class ArticleOpenedDAO : ArticleDAO<ArticleOpenedInfo>
    {
        /// <summary>
        /// Get all parents to which the article has been assigned as child
        /// </summary>
        /// <param name="articleId">article id</param>
        /// <param name="relationTypeId">relation type id</param>
        ///  <returns>list parents</returns>
        public List<ArticleOpenedInfo> ListbyChildRules(int articleId, int relationTypeId)
        {
            // Only relation rows of this type count. An article that is a child under another
            // relation type does not bring its parents in, and no matching rows give an empty
            // list.
            return List(x => (from f in context.ArticleOpenedSelfs where f.ChildId == articleId && f.TypeId == relationTypeId select f.ParentId).Contains(x.Id));
        }
        /// <summary>
        /// Get all child or parent to item  has been assigned
        /// </summary>
        /// <param name="itemId">item id</param>
        /// <param name="relationTypeId">relation type id</param>
        ///  <returns>list childs</returns>
        public List<ArticleOpenedInfo> ListbyItemRules(int itemId, int relationTypeId)
        {
            // Only the ChildId side of rows whose ParentId is the item is read, so this returns
            // the item's children, never its parents.
            return List(x => (from f in context.ArticleItemOpeneds where f.ParentId == itemId && f.TypeId == relationTypeId select f.ChildId).Contains(x.Id));
        }
        /// <summary>
        /// Search the article not in Folder 
        /// </summary>
        /// <param name="filter">filter to add </param>
        /// <param name="projectId">project id</param>
        /// <param name="folderId">Folder id</param>
        ///  <returns>list articles</returns>
        public List<ArticleOpenedInfo> SearchnoFolder(string filter, int projectId, int folderId)
        {
            // Only folder entries typed as Article exclude an article. An entry of another item
            // type with the same id leaves the article listed.
            Expression<Func<ArticleOpenedInfo, bool>> predicate = x => x.ProjectId == projectId && !(from f in context.FolderItemOpeneds where f.FolderId == folderId && f.Type == ItemObjectType.Article select f.ItemId).Contains(x.Id);

            return List(predicate.And(WhereClause(filter)));
        }
        /// <summary>
        /// Search the article not in parent 
        /// </summary>
        /// <param name="filter">filter to add </param>
        /// <param name="projectId">project id</param>
        /// <param name="parentId">parent id</param>
        /// <param name="relationId">Relation id</param>
        ///  <returns>list articles</returns>
        public List<ArticleOpenedInfo> SearchnoParent(string filter, int projectId, int parentId, int relationId)
        {
            // The parent itself is left out so it cannot be offered as its own child. Children
            // already linked under a different relation type still appear.
            Expression<Func<ArticleOpenedInfo, bool>> predicate = x => x.Id != parentId && x.ProjectId == projectId && !(from f in context.ArticleOpenedSelfs where f.ParentId == parentId && f.TypeId == relationId select f.ChildId).Contains(x.Id);

            return List(predicate.And(WhereClause(filter)));
        }
    }
}
