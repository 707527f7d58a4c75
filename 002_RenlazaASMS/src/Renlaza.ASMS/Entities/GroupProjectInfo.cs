using System;

namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// Perfil de modelo asignado a un grupo de trabajo en un proyecto.
    /// </summary>
    [Serializable]
    public class GroupProjectInfo
    {
        /// <summary>
        /// Identificador del proyecto.
        /// </summary>
        public int ProjectId { get; set; }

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
