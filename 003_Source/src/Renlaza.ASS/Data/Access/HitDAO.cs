using System.Linq;

using Renlaza.ASMS;
using Renlaza.ASMS.Data.Access;
using Renlaza.ASMS.Exceptions;

using Renlaza.ASS.Data.Context;
using Renlaza.ASS.Entities;

namespace Renlaza.ASS.Data.Access
{
    /// <summary>
    /// Implementa el acceso a los datos de hit
    /// </summary>
    public class HitDAO : BaseDAO<HitInfo, ASSContext>
    {
        /// <summary>
        /// Inicia una nueva instancia de la clase 'HitDAO'
        /// </summary>
        /// <param name="context">Fachada de acceso a la BD</param>
        public HitDAO(ASSContext context) : base(context) { }


        /// <summary>
        /// Elimina todos los hit de un artículo de la BD
        /// </summary>
        /// <param name="articleId">Identificador del artículo</param>
        [ExceptionCallHandler]
        public void DeletebyArticle(int articleId)
        {
            // Matching hits are loaded and then deleted. An article with no hits leaves the table
            // unchanged without error.
            context.Hits.RemoveRange(context.Hits.Where(x => x.ArticleId == articleId));
            context.SaveChanges();
        }

        /// <summary>
        /// Obtiene el total de hit por artículo desde la BD
        /// </summary>
        /// <param name="articleId">Identificador del artículo</param>
        /// <returns>Total de hits del artículo</returns>
        [ExceptionCallHandler]
        public double GetTotal(int articleId)
        {
            // The count is computed as an int and widened to double. It is 0 when the article has
            // no hits.
            return context.Hits.Where(x => x.ArticleId == articleId).Count();
        }
    }
}
