using System;

namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// Usuario perteneciente a un grupo de trabajo.
    /// </summary>
    [Serializable]
    public class UserGroupInfo
    {
        /// <summary>
        /// Identificador del grupo.
        /// </summary>
        public int GroupId { get; set; }

        /// <summary>
        /// Identificador del usuario.
        /// </summary>
        public int UserId { get; set; }
    }
}
