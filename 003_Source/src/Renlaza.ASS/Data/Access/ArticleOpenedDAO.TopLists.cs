/*
 * Builds "top N" lists of opened articles, each first filtered by GeneralClause on visibility,
 * project, folder and type. The per-user list counts the given user's hits on each article, ranks
 * articles by that count and flags the ones the user has marked as favorite. The other list ranks
 * by RatingTotal through the inherited ListTop.
 */
using Renlaza.ASMS.Exceptions;
using Renlaza.ASS.Entities;
using Renlaza.Common.Exceptions;
using System.Collections.Generic;
using System.Linq;

namespace Renlaza.ASS.Data.Access
{
    public partial class ArticleOpenedDAO : ArticleDAO<ArticleOpenedInfo>
    {
        [ExceptionCallHandler(PolicyType.Default)]
        public List<ArticleOpenedInfo> ListTopMostVisitedbyUser(int top, int userId, bool onlyPublic, int? projectId = null, int? folderId = null, int? typeId = null)
        {
            var articleQ = context.ArticlesOpened.Where(GeneralClause(onlyPublic, projectId, folderId, typeId));
            var votesQ = context.Favorites.Where(f => f.UserId == userId);

            // The group join followed by SelectMany over DefaultIfEmpty works as a left outer
            // join, so articles the user has not favorited stay in the result with a null fav.
            var xs = from art in articleQ
                     join fav in votesQ on art.Id equals fav.ArticleId into gj
                     select new { art, fav = gj.DefaultIfEmpty() };
            var mostVisitedQ =
                xs.SelectMany(xx => xx.fav, (d, fav) => new
                {
                    d.art,
                    UserId = (int?)fav.UserId
                });
            

            var hitQ = context.Hits.Where(h => h.UserId == userId);
            
            // Hits are already limited to one user, so each group holds that user's hits on one
            // article, and Count is their visit count.
            var visitsQ = from h in hitQ
                          group h by new { h.UserId, h.ArticleId } into g
                          select new { g.Key, Count = g.Count()};

            // The inner join drops articles the user never hit. Sorting and Take run in the query
            // before ToList, so with counts 5, 3 and 1 and top 2, only the first two are mapped.
            // isFavorite is true when the left join found a favorite.
            var top_ = mostVisitedQ.Join(visitsQ, x => x.art.Id, y => y.Key.ArticleId, (x, y) => new { x, y.Count }).OrderByDescending(x => x.Count).Take(top).ToList().Select(z => new ArticleOpenedInfo
            {
                Id = z.x.art.Id,
                AuthorId = z.x.art.AuthorId,
                ClassId = z.x.art.ClassId,
                Content = z.x.art.Content,
                OpenedDate = z.x.art.OpenedDate,
                Description = z.x.art.Description,
                GroupId = z.x.art.GroupId,
                HitTotal = z.x.art.HitTotal,
                InterfaceId = z.x.art.InterfaceId,
                Keyword = z.x.art.Keyword,
                ModifiedDate = z.x.art.ModifiedDate,
                ModifierId = z.x.art.ModifierId,
                ProjectId = z.x.art.ProjectId,
                Public = z.x.art.Public,
                RatingTotal = z.x.art.RatingTotal,
                ReasonId = z.x.art.ReasonId,
                ResponsibleId = z.x.art.ResponsibleId,
                StateId = z.x.art.StateId,
                StrId = z.x.art.StrId,
                Title = z.x.art.Title,
                TypeId = z.x.art.TypeId,
                Url = z.x.art.Url,
                isFavorite = z.x.UserId != null
            }).ToList();

            return top_;
        }

        public List<ArticleOpenedInfo> ListTopQualified(int top, bool onlyPublic, int? projectId = null, int? folderId = null, int? typeId = null)
        {
            // Ranks by RatingTotal from highest to lowest and keeps the first top entries.
            return this.ListTop(GeneralClause(onlyPublic, projectId, folderId, typeId), x => x.RatingTotal, Renlaza.ASMS.Entities.SortDirectionCode.Descending, top);
        }        
    }

}
