/*
 * Builds the list of opened articles a given user sees, each tagged with its state name, state
 * colour, type name and whether that user marked it as a favourite. The caller's query is
 * inner-joined to statuses and models, then left-joined to the user's favourites. The joined rows
 * are narrowed to the needed columns and read with the first ToList. They are then mapped in
 * memory to ArticleOpenedInfo.
 */
using Renlaza.ASMS.Data.Access;
using Renlaza.ASMS.Entities;
using Renlaza.ASS.Entities;
using System.Collections.Generic;
using System.Linq;

namespace Renlaza.ASS.Data.Access
{
    /// <summary>
    /// Clase Dao (DataSource) para gestionar el acceso a la tabla de ArticleOpened
    /// </summary>
    public partial class ArticleOpenedDAO : ArticleDAO<ArticleOpenedInfo>
    {
        /// <summary>
        /// The caller's query decides which articles are listed; userId only decides which
        /// favourites count.
        /// </summary>
        public override List<ArticleOpenedInfo> List(IQueryable<ArticleOpenedInfo> query, int userId)
        {
            // Articles with no matching status or model row drop out because both joins are inner
            // joins. An article appears once for each favourite row that matches it for this user.
            var result = query
                        .Join(context.Status,
                            x => x.StateId,
                            y => y.Id,
                            (x, y) => new { x, y.Name, y.BackgroundColorRgb })
                        .Join(context.Models,
                            x => x.x.TypeId,
                            y => y.Id,
                            (x, y) => new { x.x, x.Name, x.BackgroundColorRgb, TypeName = y.Name })
                        .GroupJoin(context.Favorites.Where(f => f.UserId == userId),
                            art => art.x.Id,
                            fav => fav.ArticleId,
                            (art, fav) => new { art, fav = fav.DefaultIfEmpty() })
                        .SelectMany(z => z.fav, (art, fav) => new { art.art, UserId = (int?)fav.UserId })
                        .Select(z => new
                        {
                            z.art.x.Id, z.art.x.Description,
                            z.art.x.ModifiedDate, z.art.x.OpenedDate,
                            z.art.x.RatingTotal, z.art.x.StateId,
                            z.art.x.StrId, z.art.x.Title,
                            z.art.x.TypeId, z.art.Name,
                            z.art.BackgroundColorRgb, z.art.TypeName,
                            isFavorite = z.UserId != null
                        })
                        .ToList()
                        .Select(z =>
                        {
                            // StateName and StringStatusColor come from the status row, and
                            // TypeName from the model row.
                            return new ArticleOpenedInfo
                            {
                                Id = z.Id,
                                Description = z.Description,
                                ModifiedDate = z.ModifiedDate,
                                OpenedDate = z.OpenedDate,
                                RatingTotal = z.RatingTotal,
                                StateId = z.StateId,
                                StrId = z.StrId,
                                Title = z.Title,
                                TypeId = z.TypeId,
                                StateName = z.Name,
                                StringStatusColor = z.BackgroundColorRgb,
                                TypeName = z.TypeName,
                                isFavorite = z.isFavorite
                            };
                        }).ToList();

            // An empty query yields an empty list, not null.
            return result;
        }
    }
}
