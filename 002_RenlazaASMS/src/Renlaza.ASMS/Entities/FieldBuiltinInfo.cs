using System;

namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// Variables de Campos Incorporados.
    /// </summary>
    [Serializable]
    public class FieldBuiltinInfo
    {
        /// <summary>
        /// Obtiene el identificador.
        /// </summary>
        /// <value>
        /// El identificador.
        /// </value>
        public int Id { get; set; }

        /// <summary>
        /// Obtiene el nombre.
        /// </summary>
        /// <value>
        /// El nombre.
        /// </value>
        public string Name { get; set; }

        /// <summary>
        /// Obtiene el identificador.
        /// </summary>
        /// <value>
        /// El identificador.
        /// </value>
        public string Identifier { get; set; }

        /// <summary>
        /// Obtiene la descripción.
        /// </summary>
        /// <value>
        /// La descripción.
        /// </value>
        public string Description { get; set; }

        /// <summary>
        /// Obtiene el tipo de campo.
        /// </summary>
        /// <value>
        /// El tipo de campo.
        /// </value>
        public FieldType FieldType { get; set; }

        /// <summary>
        /// Obtiene el tipo.
        /// </summary>
        /// <value>
        /// El tipo.
        /// </value>
        public RenlazaType Type { get; set; }

        /// <summary>
        /// Gets or sets the catalog identifier.
        /// </summary>
        /// <value>
        /// The catalog identifier.
        /// </value>
        public int? CatalogId { get; set; }
    }
}
