using Renlaza.ASMS.Entities;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Renlaza.ASS.Entities
{
    /// <summary>
    /// Entidad que representa la opción Articulos/Respondido
    /// </summary>
    [Serializable]
    public class ArticleDWInfo : ArticleInfo
    {        
        /// <summary>
        /// Constructor por defecto
        /// </summary>
        public ArticleDWInfo()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ArticleDWInfo"/> class.
        /// </summary>
        /// <param name="item">The item.</param>
        public ArticleDWInfo(ArticleInfo item)
        {
            //Columnas a omitir la copia.
            var omitirColumnas = new List<string>()
            {
                "Content", "Url", "StrId", "Description", "Title", "Keyword"
            };

            // The base constructor has already run, so the six listed columns left out of the copy
            // start as empty strings, not null. Note is declared only in this class and starts as
            // null.
            Generic.CopyValues(item, this, omitirColumnas);
        }

        /// <summary>
        /// Sets or gets Note
        /// </summary>
		public string Note { get; set; }
    }
}
