using Renlaza.Component.Survey.Entities;
using System.Collections.Generic;

namespace Renlaza.Component.Survey.Interfaces
{
    /// <summary>
    /// Preguntas de las encuestas con sus opciones de respuesta.
    /// </summary>
    public interface IQuestion
    {
        /// <summary>
        /// Lista las preguntas de una encuesta.
        /// </summary>
        /// <param name="surveyId">Identificador de la encuesta</param>
        /// <returns>Lista de preguntas con sus opciones</returns>
        List<QuestionInfo> List(int surveyId);

        /// <summary>
        /// Obtiene una pregunta.
        /// </summary>
        /// <param name="id">Identificador de la pregunta</param>
        /// <returns>Pregunta con sus opciones, o null si no existe</returns>
        QuestionInfo Get(int id);

        /// <summary>
        /// Crea una pregunta con sus opciones y le asigna su identificador.
        /// </summary>
        /// <param name="item">Pregunta</param>
        void Create(QuestionInfo item);

        /// <summary>
        /// Actualiza una pregunta y reemplaza sus opciones.
        /// </summary>
        /// <param name="item">Pregunta</param>
        void Update(QuestionInfo item);

        /// <summary>
        /// Elimina una pregunta con sus opciones.
        /// </summary>
        /// <param name="id">Identificador de la pregunta</param>
        void Delete(int id);
    }
}
