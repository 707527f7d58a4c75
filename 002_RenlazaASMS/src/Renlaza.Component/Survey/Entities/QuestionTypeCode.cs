namespace Renlaza.Component.Survey.Entities
{
    /// <summary>
    /// Tipos de preguntas de las encuestas.
    /// </summary>
    public enum QuestionTypeCode
    {
        /// <summary>
        /// Respuesta libre corta.
        /// </summary>
        FreeShortAnswerQuestion = 1,

        /// <summary>
        /// Respuesta libre numérica.
        /// </summary>
        FreeNumberQuestion = 2,

        /// <summary>
        /// Respuesta sí o no.
        /// </summary>
        YesNoQuestion = 3,

        /// <summary>
        /// Selección única.
        /// </summary>
        SingleSelectionQuestion = 4,

        /// <summary>
        /// Selección múltiple.
        /// </summary>
        MultipleSelectionQuestion = 5
    }
}
