using Renlaza.ASMS.Entities;
using System;

namespace Renlaza.QUAMELIO.Entities
{
    /// <summary>
    /// The autorelationship of events in closed form.
    /// </summary>
    [Serializable]
    public class EventSelfClosedInfo : RelationInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EventSelfClosedInfo"/> class.
        /// </summary>
        public EventSelfClosedInfo()
        { 
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EventSelfClosedInfo"/> class.
        /// </summary>
        /// <param name="item">The item.</param>
        public EventSelfClosedInfo(RelationInfo item)
        {
            // This is the closed form of the event self-relation, built only by handing item and
            // this to Generic.CopyValues.
            Generic.CopyValues(item, this);
        }
    }

    /// <summary>
    /// The relationship of events to himself information.
    /// </summary>
    [Serializable]
    public class EventSelfOpenedInfo : RelationInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EventSelfOpenedInfo"/> class.
        /// </summary>
        public EventSelfOpenedInfo()
        { 
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EventSelfOpenedInfo"/> class.
        /// </summary>
        /// <param name="item">The item.</param>
        public EventSelfOpenedInfo(RelationInfo item)
        { 
        // This is the opened counterpart of EventSelfClosedInfo, built the same way. Neither class
        // adds members, so they differ only by type.
        Generic.CopyValues(item, this);
            
        }
    }
}
