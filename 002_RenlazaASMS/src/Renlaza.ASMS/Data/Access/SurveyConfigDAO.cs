using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Exceptions;
using Renlaza.Common.Exceptions;
using System.Collections.Generic;
using System.Linq;

namespace Renlaza.ASMS.Data.Access
{
    /// <summary>
    /// Data access de la encuesta
    /// </summary>
    public class SurveyConfigDAO : BaseDAO<SurveyConfigInfo, BaseContext>
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="context">contexto</param>
        public SurveyConfigDAO(BaseContext context)
            : base(context)
        { }

        /// <summary>
        /// Elimina un registro
        /// </summary>
        /// <param name="id">Id del registro</param>
        public new void Delete(int id)
        {
            Delete(new SurveyConfigInfo { Id = id });
        }

        public List<SurveyConfigInfo> ListbyModel(RenlazaType type, int modelId)
        {
            return List(x => x.Type == type && x.ModelId == modelId && !x.ProjectId.HasValue);
        }

        public List<SurveyConfigInfo> ListbyProject(RenlazaType type, int projectId)
        {
            return List(x => x.Type == type && x.ProjectId == projectId && !x.ModelId.HasValue);
        }

        /// <summary>
        /// Obtiene la configuración asociada al id de una encuesta
        /// </summary>
        /// <param name="surveyId">Id de la encuesta</param>
        /// <returns>Configuración de la encuesta</returns>
        [ExceptionCallHandler(PolicyType.BusinessExceptionHandling)]
        public SurveyConfigInfo GetbySurvey(int surveyId)
        {
            return context.SurveyConfigs.FirstOrDefault(x => x.SurveyId == surveyId);
        }


        /// <summary>
        /// Obtiene la configuración asociada al id de una programación
        /// </summary>
        /// <param name="scheduleId">Id de la programación</param>
        /// <returns>Configuración de la encuesta</returns>
        [ExceptionCallHandler(PolicyType.DataExceptionHandling)]
        public SurveyConfigInfo GetbySchedule(int scheduleId)
        {
            return context.SurveyConfigs.FirstOrDefault(x => x.ScheduleId == scheduleId);
        }

    }
}
