using System;

namespace Renlaza.QUAMELIO.Entities
{
    /// <summary>
    /// Informacion CI
    /// </summary>
    [Serializable]
    public class SlaCiInfo
    {
        /// <summary>
        /// Id de la informacion del SLA
        /// </summary>
        public int? SlaId { get; set; }

        /// <summary>
        /// Id del Ci
        /// </summary>
        public int CiId { get; set; }

        /// <summary>
        /// Id del servicio del Ci
        /// </summary>
        public int ServiceId { get; set; }
    }
}
