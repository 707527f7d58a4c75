using Renlaza.QUAMELIO.Entities;
using Renlaza.ASMS.Entities;

namespace Renlaza.QUAMELIO.Entities
{
    /// <summary>
    /// The relationship between event and item information.
    /// </summary>
    public class EventItemOpenedInfo : RelationInfo
    {
        /// <summary>
        /// Gets the closed.
        /// </summary>
        /// <returns>EventItemClosedInfo.</returns>
        public EventItemClosedInfo GetClosed()
        {
            // This mirrors GetInfo on EventItemClosedInfo: a new EventItemClosedInfo is filled
            // from this instance through Generic.CopyValues. Each call returns a fresh object, and
            // this relation is not modified.
            EventItemClosedInfo itemClosed = new EventItemClosedInfo();
            Generic.CopyValues(this, itemClosed);

            return itemClosed;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EventItemOpenedInfo"/> class.
        /// </summary>
        public EventItemOpenedInfo()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EventItemOpenedInfo"/> class.
        /// </summary>
        /// <param name="item">The item.</param>
        public EventItemOpenedInfo(RelationInfo item)
        {
            Generic.CopyValues(item, this);
        }
    }
}
