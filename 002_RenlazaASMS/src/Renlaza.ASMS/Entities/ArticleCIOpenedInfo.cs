using System;

namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// Variables Articulo CI Abierto.
    /// </summary>
    [Serializable]
    public class ArticleCIOpenedInfo : RelationInfo   
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="ArticleCIOpenedInfo"/> class.
        /// </summary>
        public ArticleCIOpenedInfo() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="ArticleCIOpenedInfo"/> class.
        /// </summary>
        /// <param name="item">El item.</param>
        public ArticleCIOpenedInfo(RelationInfo item)
        {
            Generic.CopyValues(item, this);
        }
    }
}
