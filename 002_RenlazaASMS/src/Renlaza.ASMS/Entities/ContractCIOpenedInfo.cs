namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// Variables ContratoCIR.
    /// </summary>
    public class ContractCIOpenedInfo : ContractCIInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ContractCIOpenedInfo"/> class.
        /// </summary>
        public ContractCIOpenedInfo()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ContractCIOpenedInfo"/> class.
        /// </summary>
        /// <param name="item">El item.</param>
        public ContractCIOpenedInfo(ContractCIInfo item)
        {
            Generic.CopyValues(item, this);
        }
    }
}
