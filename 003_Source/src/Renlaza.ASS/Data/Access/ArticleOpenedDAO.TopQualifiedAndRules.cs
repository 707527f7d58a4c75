using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Renlaza.ASMS.Data.Access;
using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Exceptions;
using Renlaza.ASS.Entities;
using Renlaza.Common.Exceptions;
namespace Renlaza.ASS.Data.Access
{
    /// <summary>
    /// Clase de acceso a datos para la articulos vistos.
    /// </summary>
    public partial class ArticleOpenedDAO : ArticleDAO<ArticleOpenedInfo>
    {

        /// <summary>
        /// Lista los articulos mas visitados de un usuario
        /// </summary>
        /// <param name="top">numero de registros a listar</param>
        /// <param name="userId">usuario que visita los articulos.</param>
        /// <param name="onlyPublic">Indica si solo se tiera articulos publicos</param>
        /// <param name="projectId">Proyecto seleccionado.</param>
        /// <param name="folderId">Biblioteca actual.</param>
        /// <param name="typeId">Tipo seleccionado.</param>
        [ExceptionCallHandler(PolicyType.AsmsDataAccessPolicy)]
        public List<ArticleOpenedInfo> ListTopQualifiedByUser(int top, int userId, bool onlyPublic, int? projectId = default, int? folderId = default, int? typeId = default)
        {
            var expresAr = GeneralClause(onlyPublic, projectId, folderId, typeId, RepositoryType.Articles);
            // Left join to this user's favourites. An article with no favourite row is kept, and
            // UserId stays null.
            var aux = context.ArticlesOpened.Where(expresAr).GroupJoin(context.Favorites.Where(f => f.UserId == userId),
                                          art => art.Id, fav => fav.ArticleId, (art, fav) => new { art, fav = fav.DefaultIfEmpty() }).SelectMany(x => x.fav, (art, m) => new { art = art.art, UserId = (int?)m.UserId });
            // This gives the average of this user's rating values per article; for example,
            // ratings of 3 and 5 on one article average 4.
            var newaux = context.Ratings.Where(h => h.UserId == userId).GroupBy(h => new { h.UserId, h.ArticleId }).Select(h => new { h.Key, Average = h.Average(a => a.Value) });
            // The inner join leaves out articles this user never rated. The highest average comes
            // first, and at most top rows are read from the database.
            return aux.Join(newaux, x => x.art.Id, y => y.Key.ArticleId, (x, y) => new { x, y.Average }).OrderByDescending(x => x.Average).Take(top).ToList().Select(
                   z => new ArticleOpenedInfo()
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
        /// Lista los articulos dependientes de auna config item.
        /// </summary>
        /// <param name="cIId">ci a consultar.</param>
        /// <param name="relationTypeId">Dependencia a listar.</param>
        /// <returns>Lista de articulos</returns>
        public List<ArticleOpenedInfo> ListbyCIRules(int cIId, int relationTypeId)
        {
            // Selects the articles that appear as ChildId in ArticleCIOpeneds rows with this
            // parent CI and relation type.
            var articles = List(x => context.ArticleCIOpeneds.Where(f => f.ParentId == cIId && f.TypeId == relationTypeId).
                                 Select(f => f.ChildId).Contains(x.Id));
            // The as cast yields null instead of throwing when List returns something other than a
            // List<ArticleOpenedInfo>, so callers may receive null.
            return articles as List<ArticleOpenedInfo>;
        }

        /// <summary>
        /// Lista los articulos dependientes de un articulo.
        /// </summary>
        /// <param name="articleId">articulo a consultar.</param>
        /// <param name="relationTypeId">Dependencia a listar.</param>
        /// <returns>Lista de articulos</returns>
        public List<ArticleOpenedInfo> ListbyParentRules(int articleId, int relationTypeId)
        {
            // Selects the articles that appear as ChildId in ArticleOpenedSelfs rows whose parent
            // is articleId and whose TypeId is relationTypeId.
            var articles = List(x => context.ArticleOpenedSelfs.Where(f => f.ParentId == articleId && f.TypeId == relationTypeId).
                                 Select(f => f.ChildId).Contains(x.Id));
            // As above, the as cast gives null rather than an exception if the result is not a
            // List<ArticleOpenedInfo>.
            return articles as List<ArticleOpenedInfo>;
        }
    }
}
