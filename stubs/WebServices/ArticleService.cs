// Part of the stand-in for the external web services (see Program.cs): the service behind ArticleClient.
using Renlaza.ASS.Entities;
using Renlaza.ASS.Web;

namespace Renlaza.WebServices
{
    /// <summary>
    /// Servicio IArticleService: guarda lo que recibe y responde que lo actualizó.
    /// </summary>
    public class ArticleService : IArticleService
    {
        /// <inheritdoc />
        public bool Update(ArticleInfo item)
        {
            Recorder.Record("ArticleService", item);
            return true;
        }
    }
}
