using Renlaza.ASMS.Entities;
using System;

namespace Renlaza.QUAMELIO.Entities
{
    /// <summary>
    /// Opened event information.
    /// </summary>
    [Serializable]
    public class EventOpenedInfo : EventInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EventOpenedInfo"/> class.
        /// </summary>
        public EventOpenedInfo()
        { 
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EventOpenedInfo"/> class.
        /// </summary>
        /// <param name="item">The item.</param>
        public EventOpenedInfo(EventInfo item)
        {
            // The base EventInfo constructor runs first, so Fields and the string defaults are set
            // before Generic.CopyValues runs.
            Generic.CopyValues(item, this);
        }
    }
}
