using System;

namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// ProjectId is not nullable here, unlike in the company and user variants, so an unset value
    /// reads as 0.
    /// </summary>
    public class ProjectGroupInfo
    {
        /// <summary>
        /// Identificador del grupo
        /// </summary>
        public int GroupId { get; set; }
        /// <summary>
        /// Identificador del proyecto
        /// </summary>
        public int ProjectId { get; set; }
        /// <summary>
        /// tipo del elemento del flujo
        /// </summary>
        public RenlazaType? Type { get; set; }
        /// <summary>
        /// Identificador del perfil
        /// </summary>
        public int? ProfileId { get; set; }
        /// <summary>
        /// Identificador del calendario
        /// </summary>
        public int? CalendarId { get; set; }
    }
}
