using Renlaza.Common;

namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// defines the <see cref="ContractServiceOpenedInfo" /> class.
    /// </summary>
    public class ContractServiceOpenedInfo : ContractServiceInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ContractServiceOpenedInfo"/> class.
        /// </summary>
        public ContractServiceOpenedInfo()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ContractServiceOpenedInfo"/> class.
        /// </summary>
        public ContractServiceOpenedInfo(ContractServiceInfo item)
        {
            // Open form that adds no members. After the base constructor runs, its values come
            // from CopyValues with item, and only its type marks it as open.
            item.CopyValues(this);
        }
    }

    /// <summary>
    /// defines the <see cref="ContractServiceClosedInfo" /> class.
    /// </summary>
    public class ContractServiceClosedInfo : ContractServiceInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ContractServiceClosedInfo"/> class.
        /// </summary>
        public ContractServiceClosedInfo()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ContractServiceClosedInfo"/> class.
        /// </summary>
        public ContractServiceClosedInfo(ContractServiceInfo item)
        {
            // Closed form that adds no members. It is filled the same way as the open form and
            // differs from it only by runtime type.
            item.CopyValues(this);
        }
    }
}
