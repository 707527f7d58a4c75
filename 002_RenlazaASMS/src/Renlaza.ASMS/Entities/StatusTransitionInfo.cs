using System;

namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// Transición permitida entre dos estados de un modelo de flujo.
    /// </summary>
    [Serializable]
    public class StatusTransitionInfo
    {
        /// <summary>
        /// Identificador de la transición.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Identificador del proyecto.
        /// </summary>
        public int? ProjectId { get; set; }

        /// <summary>
        /// Identificador del modelo.
        /// </summary>
        public int? ModelId { get; set; }

        /// <summary>
        /// Tipo de elemento del flujo.
        /// </summary>
        public RenlazaType? Type { get; set; }

        /// <summary>
        /// Identificador del estado de origen de la transición (vacío en la transición inicial).
        /// </summary>
        public int? CodIni { get; set; }

        /// <summary>
        /// Identificador del estado de destino de la transición.
        /// </summary>
        public int? CodFin { get; set; }
    }
}
