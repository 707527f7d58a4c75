using System.Collections.Generic;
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
    /// Implementa el acceso a los datos de los ratings
    /// </summary>
    public class RatingDAO : BaseDAO<RatingInfo, ASSContext>
    {

        /// <summary>
        /// Inicia una nueva instancia de la clase 'RatingDAO'
        /// </summary>
        /// <param name="context">Fachada de acceso a la BD</param>
        public RatingDAO(ASSContext context) : base(context) { }


        /// <summary>
        /// Lista todos los rating de un artículo
        /// </summary>
        /// <param name="articleId">Identificador del artículo</param>
        public List<RatingInfo> ListbyArticle(int articleId)
        {
            return List(x => x.ArticleId == articleId);
        }

        /// <summary>
        /// Obtiene un rating de acuerdo al artículo y al usuario
        /// </summary>
        /// <param name="articleId">Identificador del artículo</param>
        /// <param name="userId">Identificador del usuario</param>
        [ExceptionCallHandler]
        public RatingInfo GetObject(int articleId, int userId)
        {
            // The key values are passed in the order article, then user.
            return base.GetObject(new object[] { articleId, userId });
        }


        /// <summary>
        /// Elimina todos los rating de un artículo de la BD
        /// </summary>
        /// <param name="articleId">Identificador del artículo</param>
        [ExceptionCallHandler]
        public void DeletebyArticle(int articleId)
        {
            // An article with no ratings removes nothing. SaveChanges commits every pending change
            // tracked by this context, not only these deletions.
            context.Ratings.RemoveRange(context.Ratings.Where(x => x.ArticleId == articleId));
            context.SaveChanges();
        }

        /// <summary>
        /// Obtiene el promedio de rating por artículo desde la BD
        /// </summary>
        /// <param name="articleId">Identificador del artículo</param>
        /// <returns>Promedio de los votos</returns>
        [ExceptionCallHandler]
        public double GetAverage(int articleId)
        {
            // Casting to double? makes an empty match yield null instead of throwing, so an
            // article without ratings averages 0. Ratings 4 and 5 give 4.5.
            return context.Ratings.Where(x => x.ArticleId == articleId).Average(x => (double?)x.Value) ?? 0;
        }
    }
}
