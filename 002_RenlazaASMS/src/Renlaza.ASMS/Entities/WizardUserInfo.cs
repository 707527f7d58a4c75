using System;

namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// Avance de un usuario en un asistente.
    /// </summary>
    [Serializable]
    public class WizardUserInfo
    {
        /// <summary>
        /// Identificador del registro.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Identificador del asistente.
        /// </summary>
        public int WizardId { get; set; }

        /// <summary>
        /// Identificador del usuario.
        /// </summary>
        public int? UserId { get; set; }

        /// <summary>
        /// Identificador del tour actual.
        /// </summary>
        public int? TourId { get; set; }

        /// <summary>
        /// Fecha de inicio.
        /// </summary>
        public DateTime? StartDate { get; set; }

        /// <summary>
        /// Fecha de fin.
        /// </summary>
        public DateTime? EndDate { get; set; }

        /// <summary>
        /// Indica si el asistente está activo para el usuario.
        /// </summary>
        public bool isActive { get; set; }
    }
}
