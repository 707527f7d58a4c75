using Renlaza.ASMS.Entities;
using System;

namespace Renlaza.QUAMELIO.Entities
{
    /// <summary>
    /// Event data info.
    /// </summary>
    [Serializable]
    public class EventDWInfo : EventInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EventDWInfo"/> class.
        /// </summary>
        public EventDWInfo()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EventDWInfo"/> class.
        /// </summary>
        /// <param name="item">The item.</param>
        public EventDWInfo(EventInfo item)
        {
            // The base EventInfo constructor runs first, so Fields and the empty-string defaults
            // exist before Generic.CopyValues runs. Note stays null unless something assigns it.
            Generic.CopyValues(item, this);
        }

        /// <summary>
        /// Gets or sets the note.
        /// </summary>
        /// <value>The note.</value>
        public string Note { get; set; }
    }
}
