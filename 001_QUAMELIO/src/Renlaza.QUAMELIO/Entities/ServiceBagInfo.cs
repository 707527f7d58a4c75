using Renlaza.ASMS.Entities;
using System;
using System.Linq;

namespace Renlaza.QUAMELIO.Entities
{
    /// <summary>
    /// Service Bag Info
    /// </summary>
    public class ServiceBagInfo
    { 
        /// <summary>
        /// Id value.
        /// </summary>
        /// <value>
        /// The identifier.
        /// </value>
        public int Id { get; set; }
        /// <summary>
        /// Service value.
        /// </summary>
        /// <value>
        /// The service identifier.
        /// </value>
        public int ServiceId { get; set; }
        /// <summary>
        /// Item type value.
        /// </summary>
        /// <value>
        /// The type of the item.
        /// </value>
        public RenlazaType ItemType { get; set; }
        /// <summary>
        /// Contracted value.
        /// </summary>
        /// <value>
        /// The value.
        /// </value>
        public double? Value { get; set; }
        /// <summary>
        /// Remaining value.
        /// </summary>
        /// <value>
        /// The remaining.
        /// </value>
        public double? Remaining { get; set; }
        /// <summary>
        /// Date from the service period.
        /// </summary>
        /// <value>
        /// The start date.
        /// </value>
        public DateTime? StartDate { get; set; }
        /// <summary>
        /// Date to the service period.
        /// </summary>
        /// <value>
        /// The end date.
        /// </value>
        public DateTime? EndDate { get; set; }
        /// <summary>
        /// Gets or sets the type.
        /// </summary>
        /// <value>The item type.</value>
        public ServiceBagType Type { get; set; }
        /// <summary>
        /// Gets or sets the state.
        /// </summary>
        /// <value>The state.</value>
        public ServiceBagState State { get; set; }
    }
}
