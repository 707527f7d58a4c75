using Renlaza.ASMS.Entities;
using System;

namespace Renlaza.QUAMELIO.Entities
{
    /// <summary>
    /// Service stage information
    /// </summary>
    public class ServiceStageInfo
    {
        /// <summary>
        /// Gets or sets the service id.
        /// </summary>
        /// <value>The service id.</value>
        public int ServiceId { get; set; }
        /// <summary>
        /// Gets or sets the Stage.
        /// </summary>
        /// <value>The stage.</value>
        public ServiceStage Stage { get; set; }
        /// <summary>
        /// Gets or sets the estimated date.
        /// </summary>
        /// <value>The estimated date.</value>
        public DateTime? EstimatedDate { get; set; }
        /// <summary>
        /// Gets or sets the real date.
        /// </summary>
        /// <value>The real date.</value>
        public DateTime? RealDate { get; set; }
    }
}
