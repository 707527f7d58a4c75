using System.Linq;

using Renlaza.ASMS;
using Renlaza.ASMS.Data.Access;
using Renlaza.ASMS.Exceptions;

using Renlaza.ASS.Data.Context;
using Renlaza.ASS.Entities;

namespace Renlaza.ASS.Data.Access
{
    /// <summary>
    /// Implementa el acceso a los datos de los keyword
    /// </summary>
    public class KeywordDAO : BaseDAO<KeywordInfo, ASSContext>
    {

        /// <summary>
        /// Inicia una nueva instancia de la clase 'KeywordDAO'
        /// </summary>
        /// <param name="context">Fachada de acceso a la BD</param>
        public KeywordDAO(ASSContext context) : base(context) { }


        /// <summary>
        /// Método para adicionar un keyword del sistema
        /// </summary>
        /// <param name="solution">Identificador del artículo del keyword</param>
        /// <param name="keyword">Palabra clave asociada al artículo</param>
        public void AddKeySystem(int solution, string keyword)
        {
            // System keywords are stored with Public = 0. The relevance starts at 1, and Lru takes
            // the server's local time, not UTC.
            KeywordInfo entity = new KeywordInfo
            {
                ArticleId = solution,
                Word = keyword,
                Relevance = 1,
                Lru = System.DateTime.Now,
                Public = 0
            };

            Add(entity);
        }

        /// <summary>
        /// Método para adicionar un keyword del usuario
        /// </summary>
        /// <param name="solution">Identificador del artículo del keyword</param>
        /// <param name="keyword">Palabra clave asociada al artículo</param>
        public void AddKeyUser(int solution, string keyword)
        {
            // This differs from AddKeySystem only in Public = 1, which is what separates user
            // keywords from system ones.
            KeywordInfo entity = new KeywordInfo
            {
                ArticleId = solution,
                Word = keyword,
                Relevance = 1,
                Lru = System.DateTime.Now,
                Public = 1
            };

            Add(entity);
        }

        /// <summary>
        /// Elimina todos los keywords de un artículo de la BD
        /// </summary>
        /// <param name="articleId">Identificador del artículo</param>
        [ExceptionCallHandler]
        public void DeletebyArticle(int articleId)
        {
            // Every keyword of the article is loaded and deleted, whether it is public or not.
            // When there are none, nothing is deleted.
            context.Keywords.RemoveRange(context.Keywords.Where(x => x.ArticleId == articleId));
            context.SaveChanges();
        }

    }
}
