using Renlaza.ASMS.Entities;

namespace Renlaza.QUAMELIO.Entities
{
    using System;

    /// <summary>
    /// Informacion grupos
    /// </summary>
    [Serializable]
    public class SlaGroupInfo
    {
        /// <summary>
        /// Id de la informacion del SLA
        /// </summary>
        public int? SlaId { get; set; }

        /// <summary>
        /// Id del grupo
        /// </summary>
        public int GroupId { get; set; }

        /// <summary>
        /// Id del servicio del grupo
        /// </summary>
        public int ServiceId { get; set; }
        
        /// <summary>
        /// tipo del elemento
        /// </summary>
        public RenlazaType Type { get; set; }
    }
}
