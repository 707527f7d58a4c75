using System;

namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// Variables de Articulo Item Abierto.
    /// </summary>
    [Serializable]
    public class ArticleItemOpenedInfo : RelationInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ArticleItemOpenedInfo"/> class.
        /// </summary>
        public ArticleItemOpenedInfo() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="ArticleItemOpenedInfo"/> class.
        /// </summary>
        /// <param name="item">El item.</param>
        public ArticleItemOpenedInfo(RelationInfo item)
        {
            Generic.CopyValues(item, this);
        }
    }
}
