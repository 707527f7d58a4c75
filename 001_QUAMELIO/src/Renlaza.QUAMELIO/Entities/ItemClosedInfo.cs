using System;

namespace Renlaza.QUAMELIO.Entities
{
    /// <summary>
    /// Closed item information.
    /// </summary>
    [Serializable]
    public class ItemClosedInfo : ItemInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ItemClosedInfo"/> class.
        /// </summary>
        public ItemClosedInfo()
        {
        }
    }
}
