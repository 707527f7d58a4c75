using System;

namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// Formulario de un modelo o proyecto.
    /// </summary>
    [Serializable]
    public class FormInfo
    {
        /// <summary>
        /// Identificador del formulario.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Nombre del formulario.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Descripción del formulario.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Indica si el formulario está activo.
        /// </summary>
        public bool isActive { get; set; }

        /// <summary>
        /// Diseño del formulario.
        /// </summary>
        public string Layout { get; set; }

        /// <summary>
        /// Identificador del modelo.
        /// </summary>
        public int? ModelId { get; set; }

        /// <summary>
        /// Identificador del proyecto.
        /// </summary>
        public int? ProjectId { get; set; }

        /// <summary>
        /// Tipo de elemento del flujo.
        /// </summary>
        public RenlazaType? Type { get; set; }
    }
}
