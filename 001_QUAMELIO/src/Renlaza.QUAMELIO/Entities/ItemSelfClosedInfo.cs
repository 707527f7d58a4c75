using Renlaza.ASMS.Entities;
using System;

namespace Renlaza.QUAMELIO.Entities
{
    /// <summary>
    /// The autorelationship of items in closed form.
    /// </summary>
    [Serializable]
    public class ItemSelfClosedInfo : RelationInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ItemSelfClosedInfo"/> class.
        /// </summary>
        public ItemSelfClosedInfo()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ItemSelfClosedInfo"/> class.
        /// </summary>
        /// <param name="item">The item.</param>
        public ItemSelfClosedInfo(RelationInfo item)
        {
            // This is the closed form of the item self-relation, built only by handing item and
            // this to Generic.CopyValues.
            Generic.CopyValues(item, this);
        }
    }

    /// <summary>
    /// The autorelationship of items in opened form.
    /// </summary>
    [Serializable]
    public class ItemSelfOpenedInfo : RelationInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ItemSelfOpenedInfo"/> class.
        /// </summary>
        public ItemSelfOpenedInfo()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ItemSelfOpenedInfo"/> class.
        /// </summary>
        /// <param name="item">The item.</param>
        public ItemSelfOpenedInfo(RelationInfo item)
        {
            // This is the opened counterpart of ItemSelfClosedInfo, built the same way. Neither
            // class adds members, so they differ only by type.
            Generic.CopyValues(item, this);
        }
    }
}
