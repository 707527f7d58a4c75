using System;

namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// Turno de trabajo de un usuario o de un grupo con su calendario.
    /// </summary>
    [Serializable]
    public class ShiftInfo
    {
        /// <summary>
        /// Identificador del turno.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Identificador del usuario.
        /// </summary>
        public int? UserId { get; set; }

        /// <summary>
        /// Identificador del grupo.
        /// </summary>
        public int? GroupId { get; set; }

        /// <summary>
        /// Identificador del calendario del turno.
        /// </summary>
        public int? CalendarId { get; set; }

        /// <summary>
        /// Nombre del calendario del turno.
        /// </summary>
        public string CalendarName { get; set; }

        /// <summary>
        /// Fecha de inicio del turno.
        /// </summary>
        public DateTime? StartDate { get; set; }

        /// <summary>
        /// Fecha de fin del turno.
        /// </summary>
        public DateTime? EndDate { get; set; }
    }
}
