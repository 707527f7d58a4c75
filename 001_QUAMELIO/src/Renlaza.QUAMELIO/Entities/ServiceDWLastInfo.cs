using Renlaza.ASMS.Entities;
using System;

namespace Renlaza.QUAMELIO.Entities
{
    /// <summary>
    ///  Service last data info.
    /// </summary>
    [Serializable]
    public class ServiceDWLastInfo : ServiceInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ServiceDWLastInfo"/> class.
        /// </summary>
        public ServiceDWLastInfo()
        { 
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ServiceDWLastInfo"/> class.
        /// </summary>
        /// <param name="item">The item.</param>
        public ServiceDWLastInfo(ServiceInfo item)
        {
            // This is built the same way as ServiceDWInfo. Note is declared on this class and
            // stays null unless Generic.CopyValues or later code writes it.
            Generic.CopyValues(item, this);
        }

        /// <summary>
        /// Gets or sets the note.
        /// </summary>
        /// <value>The note.</value>
        public string Note { get; set; }
    }
}
