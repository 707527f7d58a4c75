using System;

namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// Esquema de relación de contrato y proyecto.
    /// </summary>
    [Serializable]
    public class ContractProjectInfo
    {
        /// <summary>
        /// Obtiene o establece el contrato identificador.
        /// </summary>
        /// <value>
        /// El contrato identificador.
        /// </value>
        public int ContractId { get; set; }

        /// <summary>
        /// Obtiene o establece el proyecto identificador.
        /// </summary>
        /// <value>
        /// El proyecto identificador.
        /// </value>
        public int ProjectId { get; set; }
        /// <summary>
        /// Informacion de un contrato de un proyecto
        /// </summary>
        public ContractProjectInfo() { }

    }
}
