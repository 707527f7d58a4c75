using System;

namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// Relacion entre un folder y un item
    /// </summary>
    public class FolderItemInfo
    {
        /// <summary>
        /// Gets or sets the identificador.
        /// </summary>
        /// <value>The identificador.</value>
        public int FolderId { get; set; }

        /// <summary>
        /// Gets or sets the type.
        /// </summary>
        /// <value>The type.</value>
        public RenlazaType Type { get; set; }

        /// <summary>
        /// Gets or sets the identificador.
        /// </summary>
        /// <value>The identificador.</value>
        public int ItemId { get; set; }
    }
}
