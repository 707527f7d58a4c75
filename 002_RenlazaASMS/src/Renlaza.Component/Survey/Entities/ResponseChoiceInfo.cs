using System;

namespace Renlaza.Component.Survey.Entities
{
    /// <summary>
    /// Opción de respuesta de una pregunta de selección.
    /// </summary>
    [Serializable]
    public class ResponseChoiceInfo
    {
        /// <summary>
        /// Identificador de la opción.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Texto de la opción.
        /// </summary>
        public string Text { get; set; }
    }
}
