using System;
using System.Collections.Generic;

namespace Renlaza.Component.Survey.Entities
{
    /// <summary>
    /// Respuestas de un encuestado a una encuesta.
    /// </summary>
    [Serializable]
    public class SurveyResponseInfo
    {
        /// <summary>
        /// Token del encuestado.
        /// </summary>
        public string Token { get; set; }

        /// <summary>
        /// Respuestas a las preguntas.
        /// </summary>
        public List<AnswersInfo> Answers { get; set; }
    }
}
