using System;
using Renlaza.ASMS.Entities;

namespace Renlaza.ASS.Entities
{
    /// <summary>
    /// Entidad que representa el historico de los articulos que han sido abiertos
    /// </summary>
    [Serializable]
    public class ArticleSelfOpenedInfo : RelationInfo
    {
        /// <summary>
        /// Constructor por defecto
        /// </summary>
        public ArticleSelfOpenedInfo()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ArticleSelfOpenedInfo"/> class.
        /// </summary>
        /// <param name="item">The item.</param>
        public ArticleSelfOpenedInfo(RelationInfo item)
        {
            // No omit list is passed, unlike the article entities, so no column is singled out to
            // skip in the copy.
            Generic.CopyValues(item, this, null);
        }
    }
}
