using System;

namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// Vista asignada a un grupo.
    /// </summary>
    [Serializable]
    public class GroupViewInfo
    {
        /// <summary>
        /// Identificador del grupo.
        /// </summary>
        public int GroupId { get; set; }

        /// <summary>
        /// Identificador de la vista.
        /// </summary>
        public int ViewId { get; set; }
    }
}
