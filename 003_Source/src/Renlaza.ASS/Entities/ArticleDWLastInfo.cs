using System;
using System.Collections.Generic;

using Renlaza.ASMS.Entities;

namespace Renlaza.ASS.Entities
{
    /// <summary>
    /// Entidad que representa los ultimos articulos respondidos en el usuario actual
    /// </summary>
    [Serializable]
    public class ArticleDWLastInfo : ArticleInfo
    {
        /// <summary>
        /// Constructor por defecto
        /// </summary>
        public ArticleDWLastInfo()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ArticleDWLastInfo"/> class.
        /// </summary>
        /// <param name="item">The item.</param>
        public ArticleDWLastInfo(ArticleInfo item)
        {
            //Columnas a omitir la copia.
            var omitirColumnas = new List<string>()
            {
                "Content", "Url", "StrId", "Description", "Title", "Keyword"
            };

            // The base constructor has already run, so the six listed columns left out of the copy
            // start as empty strings, not null. Note is declared only here and starts as null.
            Generic.CopyValues(item, this, omitirColumnas);
        }

        /// <summary>
        /// Sets or gets Note
        /// </summary>
		public string Note { get; set; }
    }
}
