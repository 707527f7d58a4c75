using Renlaza.ASMS.Entities;
using System;

namespace Renlaza.QUAMELIO.Entities
{
    /// <summary>
    /// Informacion compañia
    /// </summary>
    [Serializable]
    public class SlaCompanyInfo
    {
        /// <summary>
        /// Id de la informacion del SLA
        /// </summary>
        public int? SlaId { get; set; }

        /// <summary>
        /// Id de la compañia
        /// </summary>
        public int CompanyId { get; set; }

        /// <summary>
        /// Id del servicio de la compañia
        /// </summary>
        public int ServiceId { get; set; }

        /// <summary>
        /// tipo de la compañia
        /// </summary>
        public RenlazaType Type { get; set; }
    }
}
