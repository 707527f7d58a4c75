using System;

namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// Tipo de elemento habilitado en un servicio, con su categoría, modelo y modelo de costos.
    /// </summary>
    [Serializable]
    public class ServiceTypeInfo
    {
        /// <summary>
        /// Identificador del servicio.
        /// </summary>
        public int ServiceId { get; set; }

        /// <summary>
        /// Tipo de elemento del flujo.
        /// </summary>
        public RenlazaType Type { get; set; }

        /// <summary>
        /// Identificador de la categoría.
        /// </summary>
        public int? CategoryId { get; set; }

        /// <summary>
        /// Identificador del modelo.
        /// </summary>
        public int? ModelId { get; set; }

        /// <summary>
        /// Identificador del modelo de costos.
        /// </summary>
        public int? CostModelId { get; set; }
    }
}
