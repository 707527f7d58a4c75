using Renlaza.ASMS.Entities;
using System;

namespace Renlaza.QUAMELIO.Entities
{
    /// <summary>
    /// Detail of Service Accounting Info
    /// </summary>
    public class ServiceAccountingDetailInfo
    {
        /// <summary>
        /// Id value.
        /// </summary>
        /// <value>
        /// The identifier.
        /// </value>
        public int Id { get; set; }
        /// <summary>
        /// Date value.
        /// </summary>
        /// <value>
        /// The date.
        /// </value>
        public DateTime Date { get; set; }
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
        /// Cost value.
        /// </summary>
        /// <value>
        /// The cost.
        /// </value>
        public double? Cost { get; set; }
        /// <summary>
        /// Effort value.
        /// </summary>
        /// <value>
        /// The effort.
        /// </value>
        public double? Effort { get; set; }
        /// <summary>
        /// Price value.
        /// </summary>
        /// <value>
        /// The price.
        /// </value>
        public double? Price { get; set; }
    }
}
