using Renlaza.ASMS.Entities;

namespace Renlaza.QUAMELIO.Entities
{
    /// <summary>
    /// Stages of closed service
    /// </summary>
    public class ServiceStageClosedInfo : ServiceStageInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ServiceStageClosedInfo"/> class.
        /// </summary>
        public ServiceStageClosedInfo()
        { 
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ServiceStageClosedInfo"/> class.
        /// </summary>
        /// <param name="item">The item.</param>
        public ServiceStageClosedInfo(ServiceStageInfo item)
        {
            // Builds the closed stage record from a ServiceStageInfo through Generic.CopyValues.
            // No member is declared here, so the class differs from its base only by type.
            Generic.CopyValues(item, this);
        }
    }

    /// <summary>
    /// Stages of open service
    /// </summary>
    public class ServiceStageOpenedInfo : ServiceStageInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ServiceStageOpenedInfo"/> class.
        /// </summary>
        public ServiceStageOpenedInfo()
        { 
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ServiceStageOpenedInfo"/> class.
        /// </summary>
        /// <param name="item">The item.</param>
        public ServiceStageOpenedInfo(ServiceStageInfo item)
        {
            // This is the opened counterpart, built the same way. Like their base, neither stage
            // class carries [Serializable].
            Generic.CopyValues(item, this);
        }
    }
}
