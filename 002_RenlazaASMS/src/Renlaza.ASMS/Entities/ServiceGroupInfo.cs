using System;

namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// Grupo de trabajo de un servicio con su perfil.
    /// </summary>
    [Serializable]
    public class ServiceGroupInfo
    {
        /// <summary>
        /// Identificador del servicio.
        /// </summary>
        public int ServiceId { get; set; }

        /// <summary>
        /// Identificador del grupo.
        /// </summary>
        public int GroupId { get; set; }

        /// <summary>
        /// Identificador del perfil.
        /// </summary>
        public int ProfileId { get; set; }
    }
}
