using System;

namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// Perfil de un modelo o proyecto de flujo.
    /// </summary>
    [Serializable]
    public class ModelProfileInfo
    {
        /// <summary>
        /// Identificador del perfil.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Nombre del perfil.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Descripción del perfil.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Tipo de elemento del flujo.
        /// </summary>
        public RenlazaType Type { get; set; }

        /// <summary>
        /// Identificador del modelo.
        /// </summary>
        public int? ModelId { get; set; }

        /// <summary>
        /// Identificador del proyecto.
        /// </summary>
        public int? ProjectId { get; set; }
    }
}
