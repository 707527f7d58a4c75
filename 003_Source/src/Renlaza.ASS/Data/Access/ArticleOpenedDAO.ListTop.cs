/*
 * Reads opened articles from the data context and returns them as lists of ArticleOpenedInfo. The
 * two List overloads send a filtered query through base-class List helpers and then sort the
 * result by Title. ListTop inner-joins the filtered articles to the Status table, orders and
 * limits them in the query, and then copies each row into a new ArticleOpenedInfo that also
 * carries the status name and colour. ListLastAdded is the public entry point for that path: it
 * builds its filter with GeneralClause and asks for the newest OpenedDate first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Renlaza.ASS.Entities;
using Renlaza.Common.Exceptions;
using Renlaza.ASMS.Entities;
using Renlaza.Common.Extensions;

namespace Renlaza.ASS.Data.Access
{
    public partial class ArticleOpenedDAO : ArticleDAO<ArticleOpenedInfo>
    {        
        /// <summary>
        /// List all article 
        /// </summary>
        /// <param name="filter">Filter Expression</param>
        /// <returns>List Articles</returns>
        public override List<ArticleOpenedInfo> List(System.Linq.Expressions.Expression<Func<ArticleOpenedInfo, bool>> filter = null)
        {
            // A null filter becomes an always-true predicate, so the Where call below never
            // receives null and every opened article is passed on.
            if (filter == null)
                filter = x => true;

            // Sorting by Title happens on the list the base List call returns, not in the query,
            // so it applies whatever that call does to the rows.
            return List(context.ArticlesOpened.Where(filter)).OrderBy(x => x.Title).ToList();
        }

        /// <summary>
        /// List all article For a Profile
        /// </summary>
        /// <param name="userId">User Identifier</param>
        /// <param name="filter">Filter Expression</param>
        /// <returns>List Articles</returns>
        public List<ArticleOpenedInfo> List(int userId, System.Linq.Expressions.Expression<Func<ArticleOpenedInfo, bool>> filter = null )
        {
            // Same null handling as the parameterless overload, so a caller can pass only the
            // userId.
            if (filter == null)
                filter = x => true;

            // The userId goes to the base List helper along with the filtered query, and the Title
            // sort again runs on the returned list.
            return List(context.ArticlesOpened.Where(filter), userId).OrderBy(x => x.Title).ToList();
        }

        #region List Top
        
        /// <summary>
        /// Method to get the top articles ordered by the given expression, with their status data.
        /// </summary>
        /// <typeparam name="TKey">Key type</typeparam>
        /// <param name="order">Order expression</param>
        /// <param name="filter">The filter.</param>
        /// <param name="direction">The sort direction.</param>
        /// <param name="top">The top of the elements.</param>
        /// <returns>List of article info.</returns>
        private List<ArticleOpenedInfo> ListTop<TKey>(System.Linq.Expressions.Expression<Func<ArticleOpenedInfo, bool>> filter, System.Linq.Expressions.Expression<Func<ArticleOpenedInfo, TKey>> order, SortDirectionCode direction, int top)
        {
            // Starts as an empty list, so if the query fails and the handler returns, the caller
            // gets zero articles rather than null.
            List<ArticleOpenedInfo> result = new List<ArticleOpenedInfo>();
            // Acts only as a shape template. C# treats anonymous types with the same member names,
            // types and order as one type, so this matches the join projection below. If either
            // shape changes, the converted order expression no longer fits the query.
            var orderInfo = new { x = new ArticleOpenedInfo(), Name = "", BackgroundColorRgb = "" };
            // Rewrites the caller's ArticleOpenedInfo key selector onto the joined anonymous type,
            // using the member named "x". This runs before the try block, so an exception here is
            // not passed to ExceptionHandler.
            var orderExpr = order.Convert(orderInfo, "x");
            // Both branches run the same join and copy and differ only in sort direction. The join
            // is inner, so an article whose StateId has no Status row is left out. Take(top) is
            // applied before ToList, so only the top rows are materialised; with top = 0 the
            // result is empty.
            try
            {
                // A null filter is replaced here so that the Where calls in both branches always
                // have a predicate.
                if (filter == null)
                    filter = x => true;

                // Any direction other than Descending, including values not named in
                // SortDirectionCode, falls through to the ascending branch.
                if (direction == SortDirectionCode.Descending)
                    result = context.ArticlesOpened
                            .Where(filter)
                            .Join(
                                context.Status,
                                x => x.StateId,
                                y => y.Id,
                                (x, y) => new
                                {
                                    x,
                                    y.Name,
                                    y.BackgroundColorRgb
                                }
                            )
                        .OrderByDescending(orderExpr)
                        .Take(top)
                        .ToList()
                        .Select(z => new ArticleOpenedInfo
                        {
                            Id = z.x.Id,
                            AuthorId = z.x.AuthorId,
                            ClassId = z.x.ClassId,
                            Content = z.x.Content,
                            OpenedDate = z.x.OpenedDate,
                            Description = z.x.Description,
                            GroupId = z.x.GroupId,
                            HitTotal = z.x.HitTotal,
                            InterfaceId = z.x.InterfaceId,
                            Keyword = z.x.Keyword,
                            ModifiedDate = z.x.ModifiedDate,
                            ModifierId = z.x.ModifierId,
                            ProjectId = z.x.ProjectId,
                            Public = z.x.Public,
                            RatingTotal = z.x.RatingTotal,
                            ReasonId = z.x.ReasonId,
                            ResponsibleId = z.x.ResponsibleId,
                            StateId = z.x.StateId,
                            StrId = z.x.StrId,
                            Title = z.x.Title,
                            TypeId = z.x.TypeId,
                            Url = z.x.Url,
                            StateName = z.Name,
                            StringStatusColor = z.BackgroundColorRgb,
                        }).ToList();
                else
                    result = context.ArticlesOpened
                            .Where(filter)
                            .Join(
                                context.Status,
                                x => x.StateId,
                                y => y.Id,
                                (x, y) => new
                                {
                                    x,
                                    y.Name,
                                    y.BackgroundColorRgb
                                }
                            )
                        .OrderBy(orderExpr)
                        .Take(top)
                        .ToList()
                        .Select(z => new ArticleOpenedInfo
                        {
                            Id = z.x.Id,
                            AuthorId = z.x.AuthorId,
                            ClassId = z.x.ClassId,
                            Content = z.x.Content,
                            OpenedDate = z.x.OpenedDate,
                            Description = z.x.Description,
                            GroupId = z.x.GroupId,
                            HitTotal = z.x.HitTotal,
                            InterfaceId = z.x.InterfaceId,
                            Keyword = z.x.Keyword,
                            ModifiedDate = z.x.ModifiedDate,
                            ModifierId = z.x.ModifierId,
                            ProjectId = z.x.ProjectId,
                            Public = z.x.Public,
                            RatingTotal = z.x.RatingTotal,
                            ReasonId = z.x.ReasonId,
                            ResponsibleId = z.x.ResponsibleId,
                            StateId = z.x.StateId,
                            StrId = z.x.StrId,
                            Title = z.x.Title,
                            TypeId = z.x.TypeId,
                            Url = z.x.Url,
                            StateName = z.Name,
                            StringStatusColor = z.BackgroundColorRgb,
                        }).ToList();
            }
            catch (Exception ex)
            {
                // Any failure from the query or the copy ends here. Whether the caller sees an
                // exception depends on what HandleException does.
                ExceptionHandler.HandleException(ex);
            }

            // Holds either the copied articles, in the requested order and at most top of them, or
            // the initial empty list.
            return result;
        }

        /// <summary>
        /// Lists the latest added articles.
        /// </summary>
        /// <param name="top">Total top</param>
        /// <param name="onlyPublic">Option to only public</param>
        /// <param name="projectId">Project identifer</param>
        /// <param name="folderId">Folder identifier</param>
        /// <param name="typeId">Type identifier</param>
        /// <returns>List of last added articles</returns>
        public List<ArticleOpenedInfo> ListLastAdded(int top, bool onlyPublic, int? projectId = null, int? folderId = null, int? typeId = null)
        {
            // Orders by OpenedDate descending, so with top = 5 the five most recently opened
            // articles that pass GeneralClause come back newest first, each carrying its status
            // name and colour.
            return ListTop(GeneralClause(onlyPublic, projectId, folderId, typeId, RepositoryType.Article_Opened), x => x.OpenedDate, SortDirectionCode.Descending, top);
        }
        #endregion
        
    }
}
