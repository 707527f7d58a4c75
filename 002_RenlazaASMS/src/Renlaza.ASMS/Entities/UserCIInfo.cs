using System;

namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// Relación entre un usuario y un elemento de configuración (activo).
    /// </summary>
    [Serializable]
    public class UserCIInfo
    {
        /// <summary>
        /// Identificador del activo.
        /// </summary>
        public int CiId { get; set; }

        /// <summary>
        /// Identificador del usuario.
        /// </summary>
        public int UserId { get; set; }
    }
}
