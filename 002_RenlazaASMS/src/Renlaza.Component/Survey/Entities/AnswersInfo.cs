using System;

namespace Renlaza.Component.Survey.Entities
{
    /// <summary>
    /// Respuesta a una pregunta de una encuesta.
    /// </summary>
    [Serializable]
    public class AnswersInfo
    {
        /// <summary>
        /// Identificador de la pregunta.
        /// </summary>
        public int QuestionId { get; set; }

        /// <summary>
        /// Valor de la respuesta.
        /// </summary>
        public string ResponseValue { get; set; }

        /// <summary>
        /// Identificador de la opción elegida.
        /// </summary>
        public int? ResponseChoiceId { get; set; }
    }
}
