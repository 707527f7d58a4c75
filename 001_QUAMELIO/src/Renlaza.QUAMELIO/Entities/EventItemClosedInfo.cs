using Renlaza.QUAMELIO.Entities;
using Renlaza.ASMS.Entities;

namespace Renlaza.QUAMELIO.Entities
{
    /// <summary>
    /// The relationship between an event and an item information
    /// </summary>
    public class EventItemClosedInfo : RelationInfo
    {
        /// <summary>
        /// Gets the opened.
        /// </summary>
        /// <returns>EventItemOpenedInfo.</returns>
        public EventItemOpenedInfo GetInfo()
        {
            // Builds the opened counterpart of this relation: a new EventItemOpenedInfo is filled
            // from this instance through Generic.CopyValues, and this instance is left unchanged.
            // It mirrors GetClosed on EventItemOpenedInfo.
            EventItemOpenedInfo itemClosed = new EventItemOpenedInfo();
            Generic.CopyValues(this, itemClosed);

            return itemClosed;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EventItemClosedInfo"/> class.
        /// </summary>
        public EventItemClosedInfo()
        { 
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EventItemClosedInfo"/> class.
        /// </summary>
        /// <param name="item">The item.</param>
        public EventItemClosedInfo(RelationInfo item)
        {
            Generic.CopyValues(item, this);
        }
    }
}
