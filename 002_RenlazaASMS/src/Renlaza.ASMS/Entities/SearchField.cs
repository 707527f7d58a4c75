using System;

namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// Campo disponible para construir búsquedas y condiciones.
    /// </summary>
    [Serializable]
    public class SearchField
    {
        /// <summary>
        /// Identificador del campo
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Nombre del campo
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Tipo de dato del campo
        /// </summary>
        public FieldType Type { get; set; }

        /// <summary>
        /// Miembro (propiedad o expresión) del objeto que se evalúa
        /// </summary>
        public string Member { get; set; }

        /// <summary>
        /// Miembro usado como llave al seleccionar un valor
        /// </summary>
        public string Key { get; set; }

        /// <summary>
        /// Identificador del catálogo del campo
        /// </summary>
        public int? CatalogId { get; set; }
    }
}
