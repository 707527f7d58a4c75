using System.Collections.Generic;
using Renlaza.ASS.Data.Context;
using Renlaza.ASS.Entities;
using System.Linq;

namespace Renlaza.ASS.Data.Access
{
    /// <summary>
    /// Clase para las funciones a acceso a datos de los datawarehouse y evitar warnings en las entites
    /// </summary>
    public class ArticleDWDAO : ArticleDAO<ArticleDWInfo>
    {
        public ArticleDWDAO(ASSContext context) : base(context)
        {

        }

        /// <summary>
        /// Returns the row with the latest ModifiedDate among all rows sharing this id, or null
        /// when there are none.
        /// </summary>
        public ArticleDWInfo GetLast(int id)
        {
            return context.ArticlesDW.Where(x => x.Id == id).OrderByDescending(x => x.ModifiedDate).FirstOrDefault();
        }

        public List<ArticleDWInfo> ListbyId(int id)
        {
            return context.ArticlesDW.Where(x => x.Id == id).ToList();
        }


    }
}
