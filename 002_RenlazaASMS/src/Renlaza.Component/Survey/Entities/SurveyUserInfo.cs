using System;

namespace Renlaza.Component.Survey.Entities
{
    /// <summary>
    /// Encuestado: persona o elemento invitado a responder una encuesta.
    /// </summary>
    [Serializable]
    public class SurveyUserInfo
    {
        /// <summary>
        /// Identificador de la encuesta.
        /// </summary>
        public int SurveyId { get; set; }

        /// <summary>
        /// Token con el que el encuestado responde.
        /// </summary>
        public string Token { get; set; }

        /// <summary>
        /// Tipo del elemento encuestado.
        /// </summary>
        public int ConceptItemId { get; set; }

        /// <summary>
        /// Identificador del elemento encuestado.
        /// </summary>
        public string DataConcept { get; set; }

        /// <summary>
        /// Indica si ya se envió la invitación.
        /// </summary>
        public bool IsInvitationSent { get; set; }
    }
}
