using System;

namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// Marca (apariencia) de la aplicación.
    /// </summary>
    [Serializable]
    public class BrandInfo
    {
        /// <summary>
        /// Identificador de la marca.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Nombre de la marca.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Descripción de la marca.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Indica si es la marca por defecto.
        /// </summary>
        public bool isDefault { get; set; }
    }
}
