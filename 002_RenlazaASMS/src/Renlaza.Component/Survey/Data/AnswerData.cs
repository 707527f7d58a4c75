namespace Renlaza.Component.Survey.Data
{
    /// <summary>
    /// Respuesta guardada de un encuestado a una pregunta.
    /// </summary>
    internal class AnswerData
    {
        /// <summary>
        /// Identificador de la respuesta
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Token del encuestado
        /// </summary>
        public string Token { get; set; }

        /// <summary>
        /// Identificador de la pregunta
        /// </summary>
        public int QuestionId { get; set; }

        /// <summary>
        /// Valor de la respuesta (preguntas abiertas)
        /// </summary>
        public string ResponseValue { get; set; }

        /// <summary>
        /// Opción elegida (preguntas de selección)
        /// </summary>
        public int? ResponseChoiceId { get; set; }
    }
}
