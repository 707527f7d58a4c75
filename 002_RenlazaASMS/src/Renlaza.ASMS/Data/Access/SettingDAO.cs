using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Entities;
using SettingInfo = Renlaza.ASMS.Entities.SettingInfo;
using Renlaza.Common.Entities;
using Renlaza.Common.Exceptions;

namespace Renlaza.ASMS.Data.Access
{
    /// <summary>
    /// Clase de acceso a datos de la informacion de configuracion
    /// </summary>
    public class SettingDAO : BaseDAO<SettingInfo, BaseContext>
    {
        #region constructor

        /// <summary>
        /// Constructor por defecto
        /// </summary>
        /// <param name="context">Contexto</param>
        public SettingDAO(BaseContext context) : base(context) { }
        #endregion


        #region metodos

        /// <summary>
        /// Metodo para eliminar una configuracion
        /// </summary>
        /// <param name="id">Identificador de la configuracion</param>
        public void Delete(int id)
        {
            Delete(new SettingInfo { Id = id });
        }


        /// <summary>
        /// Metodo para obtener todas las configuraciones de un proyecto para varios aplicativos
        /// </summary>
        /// <param name="projectId">Identificador del proyecto</param>
        /// <param name="applications">Aplicativos a consultar</param>
        /// <param name="type">Tipo de configuracion</param>
        public List<SettingInfo> List(int? projectId = null, int[] applications = null, RenlazaType? type = null)
        {
            // Both List overloads have only optional parameters. Callers must pass the second
            // argument as a typed int[] or int?, otherwise the compiler cannot choose between
            // them.
            return List(GeneralClause(projectId, applications, type));
        }


        /// <summary>
        /// Metodo para obtener todas las configuraciones de un proyecto para un aplicativo
        /// </summary>
        /// <param name="projectId">Identificador del proyecto</param>
        /// <param name="applicationId">Identificador del aplicativo</param>
        public List<SettingInfo> List(int? projectId = null, int? applicationId = null, RenlazaType? type = null)
        {
            // A null applicationId leaves applications null, which means no application filter at
            // all. It does not mean "no application".
            int[] applications = null;
            if (applicationId.HasValue)
                applications = new int[] { applicationId.Value };

            return List(GeneralClause(projectId, applications, type));
        }


        /// <summary>
        /// Metodo para obtener una configuracion
        /// </summary>
        /// <param name="key">llave</param>
        /// <param name="application">aplicacion</param>
        /// <param name="projectId">paquete de datos</param>
        /// <param name="type">tipo</param>
        public SettingInfo Get(string key, ApplicationCode application, int? projectId, RenlazaType type)
        {
            SettingInfo result = null;

            try
            {
                // FirstOrDefault returns null when no setting matches. A null projectId is
                // compared as a value, so it selects settings whose ProjectId column is null.
                result = context.Settings.FirstOrDefault(x => x.Key == key && x.AppCode == application && x.ProjectId == projectId && x.Type == type);
            }
            catch (Exception ex)
            {
                // If the handler returns, result is still null, so a failed query looks the same
                // as a missing setting.
                ExceptionHandler.HandleException(ex, true);
            }
            return result;
        }


        /// <summary>
        /// Metodo que genera la clausula para obtener las configuraciones
        /// </summary>
        /// <param name="projectId">Paquete de datos</param>
        /// <param name="applications">Aplicaciones (opcional)</param>
        /// <param name="type">Tipo de configuracion (opcional)</param>
        private Expression<Func<SettingInfo, bool>> GeneralClause(int? projectId = null, int[] applications = null, RenlazaType? type = null)
        {
            // Starts from an always-true predicate and ANDs on each criterion that was given. If
            // every argument is null, every setting is returned.
            Expression<Func<SettingInfo, bool>> result = x => true;

            if (projectId.HasValue)
                result = result.And(x => x.ProjectId == projectId.Value);

            // A null array adds no condition. An empty array adds a Contains over nothing, which
            // matches no setting. For example, applications = { 1, 3 } keeps settings whose
            // AppCode is 1 or 3.
            if (applications != null)
                result = result.And(x => applications.Contains((int)x.AppCode));

            if (type.HasValue)
                result = result.And(x => x.Type == type.Value);

            return result;
        }


        /// <summary>
        /// Metodo para eliminar todas las configuraciones de un paquete de datos
        /// </summary>
        /// <param name="projectId">Identificador del paquete de datos</param>
        public void DeletebyProject(int projectId)
        {
            // The matching settings are loaded, marked as deleted, and removed together by the
            // single SaveChanges.
            context.Settings.RemoveRange(context.Settings.Where(x => x.ProjectId == projectId));
            context.SaveChanges();
        }
        #endregion
    }
}
