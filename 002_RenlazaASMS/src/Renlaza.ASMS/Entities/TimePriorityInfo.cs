using System;

namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// defines the <see cref="TimePriorityInfo" /> class.
    /// </summary>
    [Serializable]
    public class TimePriorityInfo
    {
        /// <summary>
        /// initialice a new instance of the <see cref="TimePriorityInfo"/> class.
        /// </summary>
        public TimePriorityInfo()
        {
        }

        /// <summary>
        /// Gets or sets the priorityId.
        /// </summary>
        public int PriorityId { get; set; }

        /// <summary>
        /// Gets or sets the target.
        /// </summary>
        public int? Target { get; set; }
    }
}
