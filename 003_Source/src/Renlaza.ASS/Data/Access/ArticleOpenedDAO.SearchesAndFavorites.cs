/*
 * Builds article queries as expression predicates and passes them to the inherited List. The three
 * Searchno methods keep articles of one project that are not yet linked to a given child, CI or
 * item under a given relation type, and add the text filter through WhereClause. Because the
 * link-table subqueries sit inside the expression tree, List receives each condition set as a
 * single predicate.
 */
using System.Collections.Generic;
using System.Linq;
using Renlaza.ASMS.Entities;
using Renlaza.ASS.Data.Context;
using Renlaza.ASS.Entities;

namespace Renlaza.ASS.Data.Access
{
    /// <summary>
    /// Acceso a datos public class QUERYS
    /// </summary>
    public partial class ArticleOpenedDAO : ArticleDAO<ArticleOpenedInfo>
    {
        /// <see cref="IArticleDAO.SearchnoChild"/>
        public List<ArticleOpenedInfo> SearchnoChild(string filter, int projectId, int childId, int relationId)
        {
            // Excludes the child itself and every article already recorded as its parent for this
            // relation type, so the child cannot be linked to itself or linked twice.
            System.Linq.Expressions.Expression<System.Func<ArticleOpenedInfo, bool>> whereNoChild = x => x.Id != childId &&
                x.ProjectId == projectId &&
                !context.ArticleOpenedSelfs.Where(f => f.ChildId == childId && f.TypeId == relationId).Select(f => f.ParentId).Contains(x.Id);

            return List(whereNoChild.And(WhereClause(filter)));
        }

        /// <see cref="IArticleDAO.SearchnoCI"/>
        public List<ArticleOpenedInfo> SearchnoCI(string filter, int projectId, int ciId, int relationId)
        {
            // Direction is reversed here: ciId is the parent, and articles already listed as its
            // children for relationId are left out.
            System.Linq.Expressions.Expression<System.Func<ArticleOpenedInfo, bool>> whereNoCI = x =>
                x.ProjectId == projectId &&
                !context.ArticleCIOpeneds.Where(f => f.ParentId == ciId && f.TypeId == relationId).Select(f => f.ChildId).Contains(x.Id);

            return List(whereNoCI.And(WhereClause(filter)));
        }

        /// <see cref="IArticleDAO.SearchnoItem"/>
        public List<ArticleOpenedInfo> SearchnoItem(string filter, int projectId, int itemId, int relationId)
        {
            // Same pattern over the item link table: articles already children of itemId under
            // relationId are left out.
            System.Linq.Expressions.Expression<System.Func<ArticleOpenedInfo, bool>> whereNoItem = x =>
                x.ProjectId == projectId &&
                !context.ArticleItemOpeneds.Where(f => f.ParentId == itemId && f.TypeId == relationId).Select(f => f.ChildId).Contains(x.Id);

            return List(whereNoItem.And(WhereClause(filter)));
        }

        /// <see cref="IArticleOpenedDAO.ListByResponsableProject"/>
        public List<ArticleOpenedInfo> ListByResponsableProject(int projectId, int userId)
        {
            // Only the project and responsible user are checked, with no text filter.
            return List(x => x.ProjectId == projectId && x.ResponsibleId == userId);
        }

        /// <see cref="IArticleOpenedDAO.ListFavorites"/>
        public List<ArticleOpenedInfo> ListFavorites(int userId)
        {
            // Favorites are not limited to a project, so the result can span several projects.
            return List(x => context.Favorites.Where(f => f.UserId == userId).Select(f => f.ArticleId).Contains(x.Id));
        }
    }
}
