using System;
using System.Collections.Generic;

using Renlaza.ASMS.Entities;

namespace Renlaza.ASS.Entities
{
    /// <summary>
    /// Entidad que representa la opción Articulos / Abiertos
    /// </summary>
    [Serializable]
    public class ArticleOpenedInfo : ArticleInfo
    {
        /// <summary>
        /// Constructor por defecto
        /// </summary>
        public ArticleOpenedInfo()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ArticleOpenedInfo"/> class.
        /// </summary>
        /// <param name="item">The item.</param>
        public ArticleOpenedInfo(ArticleInfo item)
        {
            //Columnas a omitir la copia.
            var omitirColumnas = new List<string>()
            {
                "Content", "Url", "StrId", "Description", "Title", "Keyword"
            };

            // The base constructor has already run, so the six listed columns left out of the copy
            // start as empty strings rather than null.
            Generic.CopyValues(item, this, omitirColumnas);
        }
    }
}
