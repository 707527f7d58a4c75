using System;

namespace Renlaza.Component.Survey.Entities
{
    /// <summary>
    /// Encuesta.
    /// </summary>
    [Serializable]
    public class SurveyInfo
    {
        /// <summary>
        /// Identificador de la encuesta.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Identificador de la aplicación dueña de la encuesta.
        /// </summary>
        public int ApplicationId { get; set; }

        /// <summary>
        /// Nombre de la encuesta.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Título de la encuesta.
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// Descripción de la encuesta.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Categoría de la encuesta (modelo del flujo).
        /// </summary>
        public int? CategoryId { get; set; }

        /// <summary>
        /// Identificador del proyecto.
        /// </summary>
        public int? ProjectId { get; set; }

        /// <summary>
        /// Estado de la encuesta.
        /// </summary>
        public SurveyStatusCode StatusCode { get; set; }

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
