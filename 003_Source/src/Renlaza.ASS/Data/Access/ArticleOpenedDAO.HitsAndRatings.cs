using Renlaza.ASMS.Exceptions;
using Renlaza.ASS.Data.Access;
using Renlaza.ASS.Entities;
using Renlaza.Common.Exceptions;
using Renlaza.ASS.Data.Context;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Data;
using System.Data.Entity;
using Renlaza.ASMS.Entities;

namespace Renlaza.ASS.Data.Access
{
    /// <summary>
    /// Clase DAO de acceso a datos de la información de ArticleOpened
    /// </summary>
    public partial class ArticleOpenedDAO : ArticleDAO<ArticleOpenedInfo>
    {
        /// <summary>
        /// Método que actualizar el valor total de los hits
        /// </summary>
        /// <param name="id">Identificador del artículo type</param>
        /// <param name="total">Total de los hits número a actualizar</param>
        [ExceptionCallHandler(PolicyType.CreateRaise)]
        public virtual void UpdateHit(int id, double total)
        {
            // Find returns the entity already tracked by this context if there is one, and only
            // queries the database otherwise.
            var article = context.ArticlesOpened.Find(id);
            // An id with no matching article is a silent no-op: nothing is saved and no exception
            // is raised.
            if (article != null)
            {
                // The value replaces HitTotal rather than adding to it, so the caller must pass
                // the new accumulated total.
                article.HitTotal = total;
                // SaveChanges also writes any other pending changes tracked by the same context,
                // not just this article.
                context.SaveChanges();
            }
        }

        /// <summary>
        /// Método que actualizar el valor total de los rating
        /// </summary>
        /// <param name="id">Identificador del artículo type</param>
        /// <param name="total">Total de los rating a actualizar</param>
        [ExceptionCallHandler(PolicyType.CreateRaise)]
        public virtual void UpdateRating(int id, double total)
        {
            // An unknown id does nothing here as well.
            var article = context.ArticlesOpened.Find(id);
            if (article != null)
            {
                // RatingTotal is overwritten with the caller's total; any averaging or summing
                // must happen before the call.
                article.RatingTotal = total;
                context.SaveChanges();
            }
        }

        /// <summary>
        /// Método que retorna la expresión general de la clase articleInfo
        /// </summary>
        /// <param name="onlyPublic">Bandera de públicos</param>
        /// <param name="projectIds">Identificadores de proyecto</param>
        /// <param name="folderIds">Identificadores de folder</param>
        /// <param name="typeIds">Identificadores de tipo</param>
        /// <param name="repository">Repository</param>
        /// <returns>Expression function para articleInfo </returns>
        public override Expression<Func<ArticleOpenedInfo, bool>> GeneralClause(bool onlyPublic, int[] projectIds = null, int[] folderIds = null, int[] typeIds = null, RepositoryType repository = RepositoryType.ServiceDesk)
        {
            // The predicate starts as always-true, so with onlyPublic false and every array null
            // it matches all articles; each supplied filter is combined with it through And.
            Expression<Func<ArticleOpenedInfo, bool>> where = x => true;
            if (onlyPublic)
                where = where.And(x => x.Public == 1);
            // A null array skips the filter, but an empty array makes Contains match nothing, so
            // no article passes.
            if (projectIds != null)
                where = where.And(x => projectIds.Contains(x.ProjectId.Value));
            if (typeIds != null)
                where = where.And(x => typeIds.Contains(x.TypeId.Value));
            // Only folder items whose Type is 7 count. The article's Id must be among their
            // ItemIds.
            if (folderIds != null)
                where = where.And(x => context.FolderItemOpeneds.Where(f => folderIds.Contains(f.FolderId) && (int)f.Type == 7).Select(f => f.ItemId).Contains(x.Id));
            // Only an expression is returned, and it runs later. The captured arrays are read when
            // the query executes, so changing them before then changes the result.
            return where;
        }

        /// <summary>
        /// Listado de los artículos opened a partir de un query generico
        /// </summary>
        /// <param name="query">Query para poder generar el listado de los artículos</param>
        /// <returns>Listado de artículos </returns>
        public override List<ArticleOpenedInfo> List(IQueryable<ArticleOpenedInfo> query)
        {
            //IQueryable me permite que pueda ir construyendo una seria de expresiones para poder llegar a entregar un resultado final para Entity Framework
            var articlesOpened = query.Join(context.Status, x => x.StateId, y => y.Id, (x, y) => new { x, StateName = y.Name, StringStatusColor = y.BackgroundColorRgb })
                .Join(context.Models, x => x.x.TypeId, y => y.Id, (x, y) => new { x.x, x.StateName, x.StringStatusColor, TypeName = y.Name })
                .Select(z => new
                {
                    z.x.Id,
                    z.x.Description,
                    z.x.ModifiedDate,
                    z.x.OpenedDate,
                    z.x.RatingTotal,
                    z.x.StateId,
                    z.x.StrId,
                    z.x.Title,
                    z.x.TypeId,
                    z.StateName,
                    z.StringStatusColor,
                    z.TypeName
                    // devuelve un objeto anonimo
                }).ToList().Select(
                z => new ArticleOpenedInfo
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
                    StateName = z.StateName,
                    StringStatusColor = z.StringStatusColor,
                    TypeName = z.TypeName
                }).ToList();
            // Both joins are inner, so articles whose state or type has no matching row are left
            // out. The entities are built in memory after ToList because the query only projects
            // anonymous values.
            return articlesOpened;
        }
    }
}
