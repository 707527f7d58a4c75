using Renlaza.ASMS.Entities;

namespace Renlaza.QUAMELIO.Entities
{
    /// <summary>
    /// Opened sla metric information.
    /// </summary>
    public class SlaMetricOpenedInfo : SlaMetricInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SlaMetricOpenedInfo"/> class.
        /// </summary>
        public SlaMetricOpenedInfo()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SlaMetricOpenedInfo"/> class.
        /// </summary>
        /// <param name="item">The item.</param>
        public SlaMetricOpenedInfo(SlaMetricInfo item)
        {
            // The opened SLA metric is built by handing item and this to Generic.CopyValues; no
            // members are added.
            Generic.CopyValues(item, this);
        }
    }

    /// <summary>
    /// Closed sla metric information.
    /// </summary>
    public class SlaMetricClosedInfo : SlaMetricInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SlaMetricClosedInfo"/> class.
        /// </summary>
        public SlaMetricClosedInfo()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SlaMetricClosedInfo"/> class.
        /// </summary>
        /// <param name="item">The item.</param>
        public SlaMetricClosedInfo(SlaMetricInfo item)
        {
            // This is the closed counterpart, built the same way. Unlike SlaClosedInfo, neither
            // metric class sets a FinalStatus.
            Generic.CopyValues(item, this);
        }
    }
}
