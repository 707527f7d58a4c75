using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Renlaza.Common.Data.Access;
using Renlaza.Common.Entities;
using Renlaza.Common.Extensions;
using Renlaza.Common.Interfaces;

namespace Renlaza.Common.Business.Rules
{
    /// <summary>
    /// Parametros de las aplicaciones de la suite (tabla AFW_SETTINGS): un valor por llave, aplicacion y proyecto
    /// (sin proyecto, el de toda la aplicacion), guardado como texto en cultura invariante.
    /// </summary>
    public class AppSetting : ISetting
    {
        private readonly Lazy<AppSettingDAO> lazyModuleSetting;

        private AppSettingDAO moduleSetting => lazyModuleSetting.Value;

        /// <summary>
        /// Inicializa una nueva instancia de la clase <see cref="AppSetting"/>.
        /// </summary>
        /// <param name="_lazyModuleSetting">Acceso a los parametros</param>
        public AppSetting(Lazy<AppSettingDAO> _lazyModuleSetting)
        {
            lazyModuleSetting = _lazyModuleSetting;
        }

        /// <inheritdoc />
        public T GetValue<T>(string key, ApplicationCode appCode = ApplicationCode.ServiceManagement, T defaultValue = default(T), int? projectId = null)
        {
            AppSettingInfo setting = Find(key, appCode, projectId);
            return setting == null ? defaultValue : setting.Value.Parse(defaultValue);
        }

        /// <inheritdoc />
        public void SetValue<T>(string key, ApplicationCode appCode, T value, int? projectId = null)
        {
            AppSettingInfo setting = Find(key, appCode, projectId);
            if (setting == null)
            {
                moduleSetting.Add(new AppSettingInfo { Key = key, AppCode = appCode, ProjectId = projectId, Value = Convert.ToString(value, CultureInfo.InvariantCulture) });
            }
            else
            {
                setting.Value = Convert.ToString(value, CultureInfo.InvariantCulture);
                moduleSetting.Update(setting);
            }
        }

        /// <summary>
        /// Lista los parametros de una aplicacion.
        /// </summary>
        /// <param name="appCode">Aplicacion</param>
        /// <param name="projectId">Proyecto (null: todos los de la aplicacion, tambien los de cada proyecto)</param>
        /// <returns>Parametros</returns>
        public List<SettingInfo> GetValue(ApplicationCode appCode, int? projectId = null)
        {
            var list = projectId.HasValue
                ? moduleSetting.List(x => x.AppCode == appCode && x.ProjectId == projectId)
                : moduleSetting.List(x => x.AppCode == appCode);
            return list.Select(x => new SettingInfo { Id = x.Id, AppCode = x.AppCode, Key = x.Key, Value = x.Value, Description = x.Description, ProjectId = x.ProjectId }).ToList();
        }

        /// <summary>
        /// Parametro de una llave, aplicacion y proyecto.
        /// </summary>
        private AppSettingInfo Find(string key, ApplicationCode appCode, int? projectId)
        {
            return moduleSetting.List(x => x.Key == key && x.AppCode == appCode && x.ProjectId == projectId).FirstOrDefault();
        }
    }
}
