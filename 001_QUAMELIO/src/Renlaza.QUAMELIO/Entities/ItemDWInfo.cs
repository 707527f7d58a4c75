using Renlaza.ASMS.Entities;
using System;

namespace Renlaza.QUAMELIO.Entities
{
    /// <summary>
    /// Item data info.
    /// </summary>
    [Serializable]
    public class ItemDWInfo : ItemInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ItemDWInfo"/> class.
        /// </summary>
        public ItemDWInfo()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ItemDWInfo"/> class.
        /// </summary>
        /// <param name="item">The item.</param>
        public ItemDWInfo(ItemInfo item)
        {
            // Passes item and this to Generic.CopyValues. Note is declared here and stays null
            // unless that call or a later assignment sets it.
            Generic.CopyValues(item, this);
        }
        /// <summary>
        /// Gets or sets the note.
        /// </summary>
        /// <value>The note.</value>
        public string Note { get; set; }
    }
}
