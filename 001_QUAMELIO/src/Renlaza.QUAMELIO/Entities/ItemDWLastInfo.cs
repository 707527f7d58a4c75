using Renlaza.ASMS.Entities;
using System;

namespace Renlaza.QUAMELIO.Entities
{
    /// <summary>
    /// Item last data info.
    /// </summary>
    [Serializable]
    public class ItemDWLastInfo : ItemInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ItemDWLastInfo"/> class.
        /// </summary>
        public ItemDWLastInfo()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ItemDWLastInfo"/> class.
        /// </summary>
        /// <param name="item">The item.</param>
        public ItemDWLastInfo(ItemInfo item)
        {
            // This is built the same way as ItemDWInfo. Note is declared on this class and stays
            // null unless Generic.CopyValues or later code writes it.
            Generic.CopyValues(item, this);
        }
        /// <summary>
        /// Gets or sets the note.
        /// </summary>
        /// <value>The note.</value>
        public string Note { get; set; }
    }
}
