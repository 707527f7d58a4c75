using Renlaza.ASMS.Entities;
using System;

namespace Renlaza.QUAMELIO.Entities
{
    /// <summary>
    /// Set of sla fields.
    /// </summary>
    [Serializable]
    public class SlaAllInfo : SlaInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SlaAllInfo"/> class.
        /// </summary>
        public SlaAllInfo()
        {
        }
    }

    /// <summary>
    /// Opened sla information.
    /// </summary>
    [Serializable]
    public class SlaOpenedInfo : SlaInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SlaOpenedInfo"/> class.
        /// </summary>
        public SlaOpenedInfo()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SlaOpenedInfo"/> class.
        /// </summary>
        /// <param name="item">The item.</param>
        public SlaOpenedInfo(SlaInfo item)
        {
            Generic.CopyValues(item, this);
        }
    }

    /// <summary>
    /// Closed sla information.
    /// </summary>
    [Serializable]
    public class SlaClosedInfo : SlaInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SlaClosedInfo"/> class.
        /// </summary>
        public SlaClosedInfo()
        {
            this.FinalStatus = 1;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SlaClosedInfo"/> class.
        /// </summary>
        /// <param name="item">The item.</param>
        public SlaClosedInfo(SlaInfo item)
        {
            Generic.CopyValues(item, this);
            this.FinalStatus = 1;
        }
    }
}
