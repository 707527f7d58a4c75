using System;
using System.Collections.Generic;

namespace Renlaza.Component.Survey.Entities
{
    /// <summary>
    /// Pregunta de una encuesta.
    /// </summary>
    [Serializable]
    public class QuestionInfo
    {
        /// <summary>
        /// Identificador de la pregunta.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Identificador de la encuesta.
        /// </summary>
        public int SurveyId { get; set; }

        /// <summary>
        /// Texto de la pregunta.
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// Tipo de pregunta.
        /// </summary>
        public QuestionTypeCode QuestionTypeCode { get; set; }

        /// <summary>
        /// Opciones de respuesta (preguntas de selección).
        /// </summary>
        public List<ResponseChoiceInfo> ResponseChoices { get; set; }

        /// <summary>
        /// Identificador del usuario que la creó.
        /// </summary>
        public int CreatedBy { get; set; }

        /// <summary>
        /// Identificador del usuario que la modificó.
        /// </summary>
        public int? ModifiedBy { get; set; }
    }
}
