using Renlaza.Component.Survey.Business;
using Renlaza.Component.Survey.Entities;
using Renlaza.Component.Survey.Interfaces;

namespace Renlaza.Component.Util
{
    /// <summary>
    /// Fábrica de los módulos del componente de encuestas sobre una base de datos.
    /// </summary>
    public class SurveyFactory
    {
        /// <summary>
        /// Inicializa una nueva instancia de la clase <see cref="SurveyFactory"/>.
        /// </summary>
        /// <param name="configuration">Conexión, proveedor y esquema de la base de datos</param>
        /// <param name="errorLog">Log de errores del componente</param>
        public SurveyFactory(DbConfigurationInfo configuration, ErrorLogManager errorLog)
        {
            // Both modules get the same configuration instance. Surveys reads it each time it
            // creates a context, so later changes to it are seen on the next call.
            this.Survey = new Surveys(configuration);
            this.Question = new Questions(configuration);
        }

        /// <summary>
        /// Módulo de encuestas
        /// </summary>
        public ISurvey Survey { get; private set; }

        /// <summary>
        /// Módulo de preguntas
        /// </summary>
        public IQuestion Question { get; private set; }
    }
}
