using System;

namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// Perfil de usuarios y grupos en un proyecto.
    /// </summary>
    [Serializable]
    public class ProfileInfo
    {
        /// <summary>
        /// Identificador del perfil.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Nombre del perfil.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Descripción del perfil.
        /// </summary>
        public string Description { get; set; }
    }
}
