using System;

namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// Entidad que almacena el total de items por carpeta
    /// </summary>
    public class FolderTypeInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FolderTypeInfo"/> class.
        /// </summary>
        public FolderTypeInfo()
        { }

        /// <summary>
        /// Gets or sets the folder id.
        /// </summary>
        /// <value>The folder id.</value>
        public int FolderId { get; set; }

        /// <summary>
        /// Gets or sets the type.
        /// </summary>
        /// <value>The type.</value>
        public RenlazaType Type { get; set; }

        /// <summary>
        /// Gets or sets the count.
        /// </summary>
        /// <value>The count.</value>
        public int Count { get; set; }
    }
}
