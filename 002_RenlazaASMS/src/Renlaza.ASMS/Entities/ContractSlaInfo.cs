using System;

namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// Esquema de relación de contrato y sla.
    /// </summary>
    [Serializable]
    public class ContractSlaInfo
    {
        /// <summary>
        /// Obtiene o establece el contrato identificador.
        /// </summary>
        /// <value>
        /// El contrato identificador.
        /// </value>
        public int ContractId { get; set; }

        /// <summary>
        /// Obtiene o establece el sla identificador.
        /// </summary>
        /// <value>
        /// El sla identificador.
        /// </value>
        public int SlaId { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ContractSlaInfo"/> class.
        /// </summary>
        public ContractSlaInfo() { }
    }
}
