using Renlaza.Common;

namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// defines the <see cref="ContractCIClosedInfo" /> class.
    /// </summary>
    public class ContractCIClosedInfo : ContractCIInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ContractCIClosedInfo"/> class.
        /// </summary>
        public ContractCIClosedInfo()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ContractCIClosedInfo"/> class.
        /// </summary>
        public ContractCIClosedInfo(ContractCIInfo item)
        {
            // Declares no members. The base constructor runs first, then CopyValues runs with item
            // and this, so its writes win over base defaults.
            item.CopyValues(this);
        }
    }
}
