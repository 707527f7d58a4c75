using System.Data.Entity;
using System.Linq;

using Renlaza.ASMS;
using Renlaza.ASMS.Data.Access;
using Renlaza.ASMS.Exceptions;
using Renlaza.ASS.Data.Context;
using Renlaza.ASS.Entities;

namespace Renlaza.ASS.Data.Access
{
    /// <summary>
    /// Implementa el acceso a los datos de lo favoritos por usuario.
    /// </summary>
    public class FavoriteDAO : BaseDAO<FavoriteInfo, ASSContext>
    {
        /// <summary>
        /// Inicia una nueva instancia de la clase 'FavoriteDAO'.
        /// </summary>
        /// <param name="context">Fachada de acceso a la BD.</param>
        public FavoriteDAO(ASSContext context)
            : base(context)
        {
        }

        /// <summary>
        /// Adiciona un registro un favorito, dado el usuario y el artículo pasados por parámetro.
        /// </summary>
        /// <param name="userId">Identificador del usuario actual.</param>
        /// <param name="articleId">Identificador del articulo a guardar como favorito.</param>
        [ExceptionCallHandler]
        public void Add(int userId, int articleId)
        {
            // The entity is attached as Added without checking whether the pair already exists, so
            // the insert is issued directly on SaveChanges.
            var entity = new FavoriteInfo();
            entity.UserId = userId;
            entity.ArticleId = articleId;
            context.Entry(entity).State = EntityState.Added;
            context.SaveChanges();
        }

        /// <summary>
        /// Elimina un favorito de un usuario, dado el usuario y el id del artículo pasados por parámetro.
        /// </summary>
        /// <param name="userId">Identificador del usuario actual.</param>
        /// <param name="articleId">Identificador del articulo a eliminar de los favoritos.</param>
        [ExceptionCallHandler]
        public void Delete(int userId, int articleId)
        {
            // Only entities this context already tracks are searched, and the database is not
            // queried. If the row is tracked, that same instance has to be marked; attaching a
            // second instance with the same key would make Entity Framework throw.
            FavoriteInfo entity = context.Favorites.Local.FirstOrDefault(x => x.UserId == userId && x.ArticleId == articleId);

            if (entity == null)
            {
                // This stub carries only the user and article ids, so the delete relies on them
                // identifying the row. When no row is affected, SaveChanges raises a concurrency
                // failure.
                entity = new FavoriteInfo();
                entity.UserId = userId;
                entity.ArticleId = articleId;
            }

            context.Entry(entity).State = EntityState.Deleted;
            context.SaveChanges();
        }

        /// <summary>
        /// Elimina todos los registros de favoritos de un artículo de la BD.
        /// </summary>
        /// <param name="articleId">Identificador del artículo.</param>
        [ExceptionCallHandler]
        public void DeletebyArticle(int articleId)
        {
            // RemoveRange loads every matching favorite before deleting it. When the article has
            // none, nothing is removed and no error is raised.
            context.Favorites.RemoveRange(context.Favorites.Where(x => x.ArticleId == articleId));
            context.SaveChanges();
        }
    }
}
