using System;

namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// Supervisor de un grupo de trabajo.
    /// </summary>
    [Serializable]
    public class GroupUserInfo
    {
        /// <summary>
        /// Identificador del grupo.
        /// </summary>
        public int GroupId { get; set; }

        /// <summary>
        /// Identificador del usuario supervisor.
        /// </summary>
        public int UserId { get; set; }
    }
}
