using System;

namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// Plantilla de correo electrónico.
    /// </summary>
    [Serializable]
    public class MailTemplateInfo
    {
        /// <summary>
        /// Identificador de la plantilla.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Nombre de la plantilla.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Cuerpo de la plantilla.
        /// </summary>
        public string Body { get; set; }

        /// <summary>
        /// Tipo de elemento del flujo.
        /// </summary>
        public RenlazaType Type { get; set; }

        /// <summary>
        /// Identificador del proyecto.
        /// </summary>
        public int? ProjectId { get; set; }

        /// <summary>
        /// Identificador del modelo.
        /// </summary>
        public int? ModelId { get; set; }

        /// <summary>
        /// Indica si es la plantilla por defecto.
        /// </summary>
        public bool IsDefault { get; set; }

        /// <summary>
        /// Indica si la plantilla es integrada (del sistema).
        /// </summary>
        public bool IsBuiltin { get; set; }
    }
}
