using System;

namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// Asistente (gamificación) compuesto por tours.
    /// </summary>
    [Serializable]
    public class WizardInfo
    {
        /// <summary>
        /// Identificador del asistente.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Nombre del asistente.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Descripción del asistente.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Indica si el asistente está activo.
        /// </summary>
        public bool isActive { get; set; }

        /// <summary>
        /// Identificador del tour actual del usuario.
        /// </summary>
        public int? TourId { get; set; }

        /// <summary>
        /// Fecha en que el usuario inició el asistente.
        /// </summary>
        public DateTime? StartDate { get; set; }

        /// <summary>
        /// Fecha en que el usuario terminó el asistente.
        /// </summary>
        public DateTime? EndDate { get; set; }
    }
}
