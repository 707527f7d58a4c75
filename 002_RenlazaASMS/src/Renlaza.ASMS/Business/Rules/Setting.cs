namespace Renlaza.ASMS.Business.Rules
{
    #region

    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Renlaza.ASMS.Data.Access;
    using Renlaza.ASMS.Data.Context;
    using Renlaza.ASMS.Entities;
    using Renlaza.ASMS.Exceptions;
    using Renlaza.ASMS.Interfaces;
    using Renlaza.Common;
    using Renlaza.Common.Exceptions;
    using Renlaza.Common.Extensions;
    using ApplicationCode = Renlaza.Common.Entities.ApplicationCode;

    #endregion

    /// <summary>
    /// Contiene comportamiento para gestionar la parametrización
    /// </summary>
    public class Setting : ISetting
    {
        /// <summary>
        /// Contexto de datos
        /// </summary>
        private readonly BaseContext context;

        /// <summary>
        /// Modulo Common
        /// </summary>
        private readonly Lazy<Common.Interfaces.ISetting> lazyModuleCommon;

        /// <summary>
        /// Modulo Settings
        /// </summary>
        private readonly Lazy<SettingDAO> lazyModuleSettings;

        /// <summary>
        /// Gets modulo Common
        /// </summary>
        private Common.Interfaces.ISetting moduleCommon => this.lazyModuleCommon.Value;

        /// <summary>
        /// Gets modulo Setting
        /// </summary>
        private SettingDAO moduleSettings => this.lazyModuleSettings.Value;

        /// <summary>
        /// Initializes a new instance of the <see cref="Setting" /> class
        /// </summary>
        /// <param name="_lazyModuleCommon">Modulo Common</param>
        /// <param name="_lazyModuleSettings">Modulo Settings</param>
        /// <param name="_context">Permite contextualizar la informacion del usuario que esta usando la aplicacion</param>
        public Setting(
            BaseContext _context,
            Lazy<Common.Interfaces.ISetting> _lazyModuleCommon,
            Lazy<SettingDAO> _lazyModuleSettings)
        {
            // Neither module is resolved here. Each Lazy creates its instance on first use, so a
            // call that needs only one module never builds the other.
            this.context = _context;
            this.lazyModuleCommon = _lazyModuleCommon;
            this.lazyModuleSettings = _lazyModuleSettings;
        }

        #region Members

        /// <summary>
        /// Get Value in configuration
        /// </summary>
        /// <typeparam name="T">Generic parameter</typeparam>
        /// <param name="key">Tag</param>
        /// <param name="appCode">Application Type</param>
        /// <param name="projectId">Project id</param>
        /// <param name="type">Type of ticket</param>
        /// <returns>Value</returns>
        [ExceptionCallHandler(PolicyType.SystemUI)]
        public T GetValue<T>(string key, ApplicationCode appCode, int? projectId = null, RenlazaType? type = null)
        {
            // A ticket type sends the lookup to the per-type store. Without one, the common module
            // answers, with default(T) as its fallback.
            if (type.HasValue)
            {
                return this.GetValue<T>(key, appCode, type.Value, projectId);
            }

            return this.moduleCommon.GetValue<T>(key, appCode, default(T), projectId);
        }

        /// <summary>
        /// Get setting value
        /// </summary>
        /// <typeparam name="T">Generic type</typeparam>
        /// <param name="key">Name of setting</param>
        /// <param name="appCode">Application code</param>
        /// <param name="type">Ticket Type</param>
        /// <param name="projectId">Id project</param>
        /// <returns>Setting</returns>
        private T GetValue<T>(string key, ApplicationCode appCode, RenlazaType type, int? projectId = null)
        {
            // If the key has no stored row, default(T) is returned, e.g. 0 for int or null for a
            // reference type.
            var value = default(T);

            var setting = this.moduleSettings.Get(key, appCode, projectId, type);

            if (setting != null)
            {
                // default(T) is handed to Parse as the fallback value.
                value = setting.Value.Parse(default(T));
            }

            return value;
        }

        /// <summary>
        /// Set Value in configuration
        /// </summary>
        /// <typeparam name="T">Generic parameter</typeparam>
        /// <param name="key">Tag</param>
        /// <param name="appCode">Application Type</param>
        /// <param name="value">Value</param>
        /// <param name="projectId">Project id</param>
        /// <param name="type">Ticket type</param>
        [ExceptionCallHandler(PolicyType.SystemUI)]
        public void SetValue<T>(string key, ApplicationCode appCode, T value, int? projectId = null, RenlazaType? type = null)
        {
            // With a type, the value goes only to the per-type store and the common module is not
            // touched.
            if (type.HasValue)
            {
                this.SetValue(key, appCode, value, type.Value, projectId);
                return;
            }

            // A null value is sent to the common module as an empty string, so it is never passed
            // null from here.
            if (value != null)
            {
                this.moduleCommon.SetValue(key, appCode, value, projectId);
            }
            else
            {
                this.moduleCommon.SetValue(key, appCode, "", projectId);
            }
        }

        /// <summary>
        /// Set value Setting
        /// </summary>
        /// <typeparam name="T">value</typeparam>
        /// <param name="key">Name of setting</param>
        /// <param name="appCode">Application code</param>
        /// <param name="type">Ticket Type</param>
        /// <param name="value">Setting value</param>
        /// <param name="projectId">Id project</param>
        private void SetValue<T>(string key, ApplicationCode appCode, T value, RenlazaType type, int? projectId = null)
        {
            var setting = this.moduleSettings.Get(key, appCode, projectId, type);

            if (setting == null)
            {
                setting = new SettingInfo { AppCode = appCode, Key = key, ProjectId = projectId, Type = type };
            }

            // A null value is stored as null here, whereas the common path stores an empty string.
            // Booleans become "True" or "False" through ToString.
            setting.Value = value != null ? value.ToString() : null;
            // An Id of 0 marks a setting that has not been saved yet, as with the one built just
            // above, so it is added; any other Id is updated in place.
            if (setting.Id == 0)
            {
                this.moduleSettings.Add(setting);
            }
            else
            {
                this.moduleSettings.Update(setting);
            }
        }

        /// <summary>
        /// Retorna la lista de parametros por código de aplicación
        /// </summary>
        /// <param name="appCode">Codigo de la aplicación</param>
        /// <param name="projectId">Id project</param>
        /// <param name="type">Type of ticket</param>
        /// <returns>Lista de parametrizaciones</returns>
        [ExceptionCallHandler(PolicyType.SystemUI)]
        public List<SettingInfo> List(ApplicationCode appCode, int? projectId = null, RenlazaType? type = null)
        {
            var setting = new List<SettingInfo>();

            // Common settings are included only when no ticket type is asked for. Per-type
            // settings are included only for a project. A type without a project therefore yields
            // an empty list.
            if (!type.HasValue)
            {
                setting.AddRange(this.moduleCommon.GetValue(appCode, projectId).Select(x => new SettingInfo(x)).ToList());
            }

            if (projectId.HasValue)
            {
                setting.AddRange(this.moduleSettings.List(projectId, (int)appCode, type));
            }

            return setting;
        }

        /// <summary>
        /// Retorna la lista configuración por código de aplicación
        /// </summary>
        /// <param name="appCode">Codigo de la aplicación</param>
        /// <returns>Lista de parametrizaciones</returns>
        [ExceptionCallHandler(PolicyType.SystemUI)]
        public List<SettingInfo> ListConfig(ApplicationCode appCode)
        {
            var setting = this.moduleCommon.GetValue(appCode).Select(x => new SettingInfo(x)).ToList();
            return this.CleanConfig(setting);
        }

        /// <summary>
        /// Filtramos solo los campos requeridos para la configuracion en settings de ASMA
        /// </summary>
        /// <param name="list2">lista con los campos asma a filtrar</param>
        /// <returns>Lista de parametrizaciones</returns>
        private List<SettingInfo> CleanConfig(List<SettingInfo> list2)
        {
            // Dictionary.Add throws on a duplicate name, so each key added here must be unique.
            Dictionary<string, FieldType> fields = new Dictionary<string, FieldType>();
            fields.Add("PasswordUrl", FieldType.ShortText);
            fields.Add("SurveyUrl", FieldType.ShortText);
            fields.Add("FileUrl", FieldType.ShortText);
            fields.Add("SurveyWebServer", FieldType.ShortText);
            fields.Add("NotificationLanguage", FieldType.ShortText);
            fields.Add("DefaultAuthentication", FieldType.Numeric);
            fields.Add("MaximumPercentageThreshold", FieldType.Numeric);
            fields.Add("FilterCompanyAndUsers", FieldType.CheckBox);
            fields.Add("ImpactValidation", FieldType.CheckBox);
            fields.Add("FilterServices", FieldType.CheckBox);
            fields.Add("DefaultLayer", FieldType.ShortText);
            fields.Add("DefaultLatitud", FieldType.ShortText);
            fields.Add("DefaultLongitude", FieldType.ShortText);
            fields.Add("APIUrl", FieldType.ShortText);
            fields.Add("SpecialistURL", FieldType.ShortText);
            fields.Add("AdministratorURL", FieldType.ShortText);
            List<SettingInfo> list = new List<SettingInfo>();
            foreach (var str in list2)
            {
                // Keys not in the table are discarded and the lookup is case-sensitive. A kept
                // entry gets its FieldType written in place on the object passed in.
                if (fields.ContainsKey(str.Key))
                {
                    str.FieldType = fields[str.Key];
                    list.Add(str);
                }
            }
            // Drops every project-scoped entry, plus any entry whose Id matches one of them, so
            // the config screen keeps only the global values.
            list.RemoveAll(x => list.Where(y => y.ProjectId != null).Select(y => y.Id).Contains(x.Id));
            return list;
        }

        /// <summary>
        /// Retorna la lista de parametros por código de aplicación
        /// </summary>
        /// <param name="projectId">Codigo del projecto</param>
        /// <param name="codes">lista codigo de aplicación</param>
        /// <param name="type">Type of ticket</param>
        /// <returns>Lista de parametrizaciones</returns>
        [ExceptionCallHandler(PolicyType.SystemUI)]
        public List<SettingInfo> List(List<ApplicationCode> codes, int? projectId = default(int?), RenlazaType? type = null)
        {
            var list = new List<SettingInfo>();
            // The per-type store takes application codes as plain integers.
            var list2 = codes.Select(x => (int)x).ToList();

            if (!type.HasValue)
            {
                foreach (var item in codes)
                {
                    var range = moduleCommon.GetValue(item, projectId).Select(x => new SettingInfo(x)).ToList();
                    // Without a project, common entries that carry a ProjectId are removed,
                    // leaving only global values for each code.
                    if(!projectId.HasValue)
                        range.RemoveAll(x => x.ProjectId.HasValue);
                    list.AddRange(range);
                }
            }

            if (projectId.HasValue)
            {
                list.AddRange(this.moduleSettings.List(projectId, list2.ToArray(), type));
            }

            return list;
        }

        /// <summary>
        /// Elimina las configuraciones de un proyecto
        /// </summary>
        /// <param name="projectId">Id Proyecto</param>
        public void DeletebyProject(int projectId)
        {
            this.moduleSettings.DeletebyProject(projectId);
        }

        /// <summary>
        /// Crea las configuraciones de un proyecto para cada tipo de caso
        /// </summary>
        /// <param name="projectId">Id Proyecto</param>
        public void AddbyProject(int projectId)
        {
            // Seven ticket types times fourteen keys gives 98 per-type settings per project.
            // Existing rows are overwritten, so calling this again resets a project's values.
            var ticketTypes = new List<RenlazaType>() { RenlazaType.Change, RenlazaType.Incidents, RenlazaType.Problem, RenlazaType.ServiceCall, RenlazaType.Release, RenlazaType.Maintenance, RenlazaType.Task };
            ApplicationCode appCode = ApplicationCode.CasesServices;

            foreach (var ticketType in ticketTypes)
            {
                // The cast to int? gives T a type for the null, which is then saved as a null
                // value rather than an empty string.
                this.SetValue("DefaultService", appCode, (int?)null, projectId, ticketType);
                this.SetValue("DefaultServiceName", appCode, "", projectId, ticketType);
                this.SetValue("RegistryType", appCode, (int?)null, projectId, ticketType);
                this.SetValue("IdTemplate", appCode, "", projectId, ticketType);
                this.SetValue("FilterServices", appCode, false, projectId, ticketType);
                this.SetValue("FilterCompanyAndUsers", appCode, false, projectId, ticketType);
                this.SetValue("ImpactValidation", appCode, false, projectId, ticketType);
                this.SetValue("AllowAcounting", appCode, false, projectId, ticketType);
                this.SetValue("AllowEdition", appCode, false, projectId, ticketType);
                this.SetValue("AllowDisplay", appCode, false, projectId, ticketType);
                this.SetValue("AllowCreation", appCode, false, projectId, ticketType);
                this.SetValue("ChooseService", appCode, false, projectId, ticketType);
                this.SetValue("AllowClose", appCode, false, projectId, ticketType);
                this.SetValue("CaseAssignment", appCode, (int?)null, projectId, ticketType);
            }
        }

        #endregion
    }
}
