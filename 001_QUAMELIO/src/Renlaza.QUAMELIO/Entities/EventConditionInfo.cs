using Renlaza.ASMS.Entities;
using System;

namespace Renlaza.QUAMELIO.Entities
{
    /// <summary>
    /// Search condition used for events.
    /// </summary>
    [Serializable]
    public class EventConditionInfo : SearchCondition
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EventConditionInfo"/> class.
        /// </summary>
        public EventConditionInfo()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EventConditionInfo"/> class.
        /// </summary>
        /// <param name="condition">The condition.</param>
        public EventConditionInfo(SearchCondition condition)
        {
            // Wraps an existing SearchCondition by passing it with this to Generic.CopyValues; no
            // other member is set in this constructor.
            Generic.CopyValues(condition, this);
        }
    }
}
