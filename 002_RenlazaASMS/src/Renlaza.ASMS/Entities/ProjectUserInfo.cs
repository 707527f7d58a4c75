using System;

namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// Informacion de tipo usuario en un proyecto
    /// </summary>
    public class ProjectUserInfo
    {
        /// <summary>
        /// Identificador del usuario
        /// </summary>
        public int UserId { get; set; }
        /// <summary>
        /// identificador del proyecto
        /// </summary>
        public int? ProjectId { get; set; }
        /// <summary>
        /// tipo de elemento en el flujo
        /// </summary>
        public RenlazaType? Type { get; set; }
        /// <summary>
        /// Identificador del nuevo perfil
        /// </summary>
        public int? ProfileId { get; set; }
        /// <summary>
        /// Identificador del nuevo calendario
        /// </summary>
        public int? CalendarId { get; set; }
    }
}
