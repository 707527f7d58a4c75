using System;

namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// Valor de una lista de búsqueda (identificador y nombre a mostrar).
    /// </summary>
    [Serializable]
    public class SearchValue
    {
        /// <summary>
        /// Identificador del valor
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// Nombre a mostrar
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Identificador del valor padre
        /// </summary>
        public string ParentId { get; set; }
    }
}
