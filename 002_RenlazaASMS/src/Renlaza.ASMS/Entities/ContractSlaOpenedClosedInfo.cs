namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// defines the <see cref="ContractSlaClosedInfo" /> class.
    /// </summary>
    public class ContractSlaClosedInfo : ContractSlaInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ContractSlaClosedInfo"/> class.
        /// </summary>
        public ContractSlaClosedInfo()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ContractSlaClosedInfo"/> class.
        /// </summary>
        public ContractSlaClosedInfo(ContractSlaInfo item)
        {
            // Closed form that adds no members. After the base constructor runs, CopyValues with
            // item supplies the values, and only its type marks it as closed.
            item.CopyValues(this);
        }
    }

    /// <summary>
    /// defines the <see cref="ContractSlaOpenedInfo" /> class.
    /// </summary>
    public class ContractSlaOpenedInfo : ContractSlaInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ContractSlaOpenedInfo"/> class.
        /// </summary>
        public ContractSlaOpenedInfo()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ContractSlaOpenedInfo"/> class.
        /// </summary>
        public ContractSlaOpenedInfo(ContractSlaInfo item)
        {
            // Open counterpart of ContractSlaClosedInfo. It is filled the same way and told apart
            // only by runtime type.
            item.CopyValues(this);
        }
    }
}
