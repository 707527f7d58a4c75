using System;

namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// defines the <see cref="ArticleCIClosedInfo" /> class.
    /// </summary>
    [Serializable]
    public class ArticleCIClosedInfo : RelationInfo
    {
        /// <summary>
        /// initialice a new instance of the <see cref="ArticleCIClosedInfo"/> class.
        /// </summary>
        public ArticleCIClosedInfo()
        {
        }

        /// <summary>
        /// initialice a new instance of the <see cref="ArticleCIClosedInfo"/> class.
        /// </summary>
        public ArticleCIClosedInfo(RelationInfo item)
        {
            // Declares no members, so once CopyValues has run it can carry only what RelationInfo
            // holds.
            item.CopyValues(this);
        }
    }
}
