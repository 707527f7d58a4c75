using System;

namespace Renlaza.QUAMELIO.Entities
{
    /// <summary>
    /// Opened item information.
    /// </summary>
    [Serializable]
    public class ItemOpenedInfo : ItemInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ItemOpenedInfo"/> class.
        /// </summary>
        public ItemOpenedInfo()
        {
        }
    }
}
