using System;

namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// Tour que forma parte de un asistente.
    /// </summary>
    [Serializable]
    public class WizardTourInfo
    {
        /// <summary>
        /// Identificador del asistente.
        /// </summary>
        public int WizardId { get; set; }

        /// <summary>
        /// Identificador del tour.
        /// </summary>
        public int TourId { get; set; }

        /// <summary>
        /// Orden del tour en el asistente.
        /// </summary>
        public int? Order { get; set; }
    }
}
