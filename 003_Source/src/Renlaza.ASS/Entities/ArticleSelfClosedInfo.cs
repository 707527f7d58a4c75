using System;
using Renlaza.ASMS.Entities;

namespace Renlaza.ASS.Entities
{
    /// <summary>
    /// Entidad que representa el historico de los articulos que fueron cerrados
    /// </summary>
    [Serializable]
    public class ArticleSelfClosedInfo : RelationInfo
    {
        /// <summary>
        /// Constructor por defecto
        /// </summary>
        public ArticleSelfClosedInfo()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ArticleSelfClosedInfo"/> class.
        /// </summary>
        /// <param name="item">The item.</param>
        public ArticleSelfClosedInfo(RelationInfo item)
        {
            // No omit list is passed, unlike the article entities, so no column is singled out to
            // skip in the copy.
            Generic.CopyValues(item, this, null);
        }
    }
}
