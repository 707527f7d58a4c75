using System;

namespace Renlaza.QUAMELIO.Entities
{
    /// <summary>
    /// Informacion de usuario de SLA
    /// </summary>
    [Serializable]
    public class SlaUserInfo
    {
        /// <summary>
        /// Id de la informacion del SLA
        /// </summary>
        public int? SlaId { get; set; }

        /// <summary>
        /// Id del usuario
        /// </summary>
        public int UserId { get; set; }

        /// <summary>
        /// Id del servicio del usuario
        /// </summary>
        public int ServiceId { get; set; }
    }
}
