using System;

namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// Datos básicos de un elemento que se puede relacionar con otros.
    /// </summary>
    [Serializable]
    public class RelationableInfo
    {
        /// <summary>
        /// Identificador del elemento.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Tipo del elemento.
        /// </summary>
        public RenlazaType Type { get; set; }

        /// <summary>
        /// Texto que describe el elemento.
        /// </summary>
        public string Text { get; set; }
    }
}
