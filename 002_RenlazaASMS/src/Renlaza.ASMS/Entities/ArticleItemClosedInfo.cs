using System;

namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// Variables de Articulo Item Cerrado.
    /// </summary>
    [Serializable]
    public class ArticleItemClosedInfo : RelationInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ArticleItemClosedInfo"/> class.
        /// </summary>
        public ArticleItemClosedInfo() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="ArticleItemClosedInfo"/> class.
        /// </summary>
        /// <param name="item">El item.</param>
        public ArticleItemClosedInfo(RelationInfo item)
        {
            Generic.CopyValues(item, this);
        }
    }
}
