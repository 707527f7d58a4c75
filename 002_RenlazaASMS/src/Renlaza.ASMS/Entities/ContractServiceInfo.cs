using System;

namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// Esquema de relación de contrato y servicio.
    /// </summary>
    [Serializable]
    public class ContractServiceInfo
    {
        /// <summary>
        /// Obtiene o establece el contrato identificador.
        /// </summary>
        /// <value>
        /// El contrato identificador.
        /// </value>
        public int ContractId { get; set; }

        /// <summary>
        /// Obtiene o establece el servicio identificador.
        /// </summary>
        /// <value>
        /// El servicio identificador.
        /// </value>
        public int ServiceId { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ContractServiceInfo"/> class.
        /// </summary>
        public ContractServiceInfo() { }
    }
}
