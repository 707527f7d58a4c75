using System;

namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// Esquema de relación de contrato y ci.
    /// </summary>
    [Serializable]
    public class ContractCIInfo
    {
        /// <summary>
        /// Obtiene o establece el contrato identificador.
        /// </summary>
        /// <value>
        /// El contrato identificador.
        /// </value>
        public int ContractId { get; set; }

        /// <summary>
        /// Obtiene o establece el CI identificador.
        /// </summary>
        /// <value>
        /// El CI identificador.
        /// </value>
        public int CIId { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ContractCIInfo"/> class.
        /// </summary>
        public ContractCIInfo()
        {
        }
    }
}
