using System;

namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// Tour revisado por un usuario dentro de un asistente.
    /// </summary>
    [Serializable]
    public class TourUserInfo
    {
        /// <summary>
        /// Identificador del registro.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Identificador del tour.
        /// </summary>
        public int? TourId { get; set; }

        /// <summary>
        /// Identificador del asistente del usuario.
        /// </summary>
        public int WizardId { get; set; }
    }
}
