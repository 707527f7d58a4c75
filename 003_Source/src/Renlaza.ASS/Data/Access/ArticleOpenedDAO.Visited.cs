using Renlaza.ASMS.Exceptions;
using Renlaza.ASS.Entities;
using System.Collections.Generic;
using System.Linq;
using static Renlaza.ASMS.Entities.RepositoryType;
using static Renlaza.ASMS.Entities.SortDirectionCode;

namespace Renlaza.ASS.Data.Access
{
    /// <summary>
    /// Define todas las operaciones CRUD disponibles por la clase <see cref="ArticleOpenedInfo"/>
    /// </summary>
    public partial class ArticleOpenedDAO : ArticleDAO<ArticleOpenedInfo>
    {
        #region Listar
        /// <summary>
        /// Listar los artículos que el último artículo vistó por el usuario autenticado y sus artículos asociados (Últimos visitados por el usuario)
        /// </summary>
        /// <param name="top">Número de registros a retorna</param>
        /// <param name="userId">UserId del usuario</param>
        /// <param name="onlyPublic">True si sólo deben listarse los artículos públicos</param>
        /// <param name="projectId"> Identificador del proyecto al que pertenecen los artículos
        /// que se van a listar.</param>
        /// <param name="folderId">Identificador del folder de los articulos.</param>
        /// <param name="typeId">Identificador del tipo de artículo.</param>
        /// <returns>Lista de artículos</returns>
        [ExceptionCallHandler()]
        public List<ArticleOpenedInfo> ListLastVisited(int top, int userId, bool onlyPublic, int? projectId = null, int? folderId = null, int? typeId = null)
        {
            // Left join to this user's favourites. Every filtered article stays, and UserId is
            // null when it is not a favourite.
            var innerJoin = context.ArticlesOpened.Where(GeneralClause(onlyPublic, projectId, folderId, typeId, ASMS.Entities.RepositoryType.Common))
                .GroupJoin(
                    context.Favorites.Where(f => f.UserId == userId),
                    art => art.Id,
                    fav => fav.ArticleId,
                (art, fav) => new { art, fav }).SelectMany(m => m.fav.DefaultIfEmpty(),
                (x, y) => new { art = x.art, UserId = (int?)y.UserId });

            // For each article, this keeps the time of the user's most recent hit. For example,
            // hits on article 7 at 09:00 and 11:00 give 11:00.
            var lastHit = context.Hits.Where(h => h.UserId == userId)
                .GroupBy(h => new { h.UserId, h.ArticleId })
                .Select(h => new { Key = h.Key, Last = h.Max(a => a.Created)});

            // The inner join drops articles the user never opened. Ordering by the latest hit puts
            // the most recently visited first. For example, article 7 last opened at 11:00 comes
            // before article 3 last opened at 10:00.
            return innerJoin.Join(lastHit,
                x => x.art.Id,
                y => y.Key.ArticleId,
                (x, y) => new { x, y.Last })
                .OrderByDescending(x => x.Last)
                .Take(top)
                .ToList()
                .Select(z => new ArticleOpenedInfo()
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
                    isFavorite = z.x.UserId.HasValue
                }).ToList();
        }

        /// <summary>
        /// Lista los artículos más visitados que puede ver el usuario.
        /// </summary>
        /// <param name="top">Número de registros a retorna</param>
        /// <param name="onlyPublic">True si sólo deben listarse los artículos públicos</param>
        /// <param name="projectId"> Identificador del proyecto al que pertenecen los artículos
        /// que se van a listar.</param>
        /// <param name="folderId">Identificador del folder de los articulos.</param>
        /// <param name="typeId">Identificador del tipo de artículo.</param>
        /// <returns>Lista de artículos</returns>
        public List<ArticleOpenedInfo> ListTopMostVisited(int top, bool onlyPublic, int? projectId = null, int? folderId = null, int? typeId = null)
        {
            // Ranks by each article's stored HitTotal across all users, unlike
            // ListTopMostVisitedbyUser, which counts only one user's Hits rows.
            return ListTop(
                GeneralClause(onlyPublic, projectId, folderId, typeId, ASMS.Entities.RepositoryType.Common),
                x => x.HitTotal, Descending, top);
        }
        #endregion
    }
}
