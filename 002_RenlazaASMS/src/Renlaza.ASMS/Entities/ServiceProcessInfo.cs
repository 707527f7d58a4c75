using System;

namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// defines the <see cref="ServiceProcessClosedInfo" /> class.
    /// </summary>
    [Serializable]
    public class ServiceProcessClosedInfo : RelationInfo
    {
        /// <summary>
        /// initialice a new instance of the <see cref="ServiceProcessClosedInfo"/> class.
        /// </summary>
        public ServiceProcessClosedInfo()
        {
        }

        /// <summary>
        /// initialice a new instance of the <see cref="ServiceProcessClosedInfo"/> class.
        /// </summary>
        public ServiceProcessClosedInfo(RelationInfo item)
        {
            // Closed form of a relation that adds no members. After the base constructor,
            // CopyValues with item supplies its values.
            item.CopyValues(this);
        }
    }

    /// <summary>
    /// defines the <see cref="ServiceProcessOpenedInfo" /> class.
    /// </summary>
    [Serializable]
    public class ServiceProcessOpenedInfo : RelationInfo
    {
        /// <summary>
        /// initialice a new instance of the <see cref="ServiceProcessOpenedInfo"/> class.
        /// </summary>
        public ServiceProcessOpenedInfo()
        {
        }

        /// <summary>
        /// initialice a new instance of the <see cref="ServiceProcessOpenedInfo"/> class.
        /// </summary>
        public ServiceProcessOpenedInfo(RelationInfo item)
        {
            // Open counterpart of ServiceProcessClosedInfo. It has the same RelationInfo data and
            // is told apart from the closed form only by type.
            item.CopyValues(this);
        }
    }
}
