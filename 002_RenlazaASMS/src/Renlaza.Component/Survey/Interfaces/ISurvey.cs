using Renlaza.Component.Survey.Entities;
using System.Collections.Generic;

namespace Renlaza.Component.Survey.Interfaces
{
    /// <summary>
    /// Encuestas del componente de encuestas: la encuesta, sus encuestados y sus respuestas.
    /// </summary>
    public interface ISurvey
    {
        /// <summary>
        /// Crea una encuesta y le asigna su identificador.
        /// </summary>
        /// <param name="item">Encuesta</param>
        void Create(SurveyInfo item);

        /// <summary>
        /// Actualiza una encuesta.
        /// </summary>
        /// <param name="item">Encuesta</param>
        void Update(SurveyInfo item);

        /// <summary>
        /// Obtiene una encuesta.
        /// </summary>
        /// <param name="id">Identificador de la encuesta</param>
        /// <returns>Encuesta, o null si no existe</returns>
        SurveyInfo Get(int id);

        /// <summary>
        /// Activa una encuesta.
        /// </summary>
        /// <param name="id">Identificador de la encuesta</param>
        void Activate(int id);

        /// <summary>
        /// Desactiva una encuesta.
        /// </summary>
        /// <param name="id">Identificador de la encuesta</param>
        /// <param name="reason">Motivo de la desactivación</param>
        void Deactivate(int id, string reason);

        /// <summary>
        /// Lista los encuestados de una encuesta.
        /// </summary>
        /// <param name="surveyId">Identificador de la encuesta</param>
        /// <returns>Lista de encuestados</returns>
        List<SurveyUserInfo> GetRespondents(int surveyId);

        /// <summary>
        /// Agrega un encuestado a una encuesta.
        /// </summary>
        /// <param name="respondent">Encuestado con su token</param>
        void AddRespondent(SurveyUserInfo respondent);

        /// <summary>
        /// Actualiza un encuestado.
        /// </summary>
        /// <param name="respondent">Encuestado</param>
        /// <returns>Encuestado actualizado</returns>
        SurveyUserInfo UpdateRespondent(SurveyUserInfo respondent);

        /// <summary>
        /// Elimina un encuestado con sus respuestas.
        /// </summary>
        /// <param name="surveyId">Identificador de la encuesta</param>
        /// <param name="token">Token del encuestado</param>
        void DeleteRespondent(int surveyId, string token);

        /// <summary>
        /// Guarda las respuestas de un encuestado si son válidas.
        /// </summary>
        /// <param name="item">Respuestas con el token del encuestado</param>
        /// <param name="errors">Errores por pregunta; vacío si las respuestas se guardaron</param>
        void AddResponse(SurveyResponseInfo item, out Dictionary<int, List<string>> errors);

        /// <summary>
        /// Obtiene las respuestas de un encuestado.
        /// </summary>
        /// <param name="token">Token del encuestado</param>
        /// <returns>Respuestas, o null si el encuestado no existe</returns>
        SurveyResponseInfo GetByRespondent(string token);

        /// <summary>
        /// Obtiene la encuesta de un encuestado.
        /// </summary>
        /// <param name="token">Token del encuestado</param>
        /// <returns>Encuesta, o null si el encuestado no existe</returns>
        SurveyInfo GetByToken(string token);
    }
}
