/*
 * Keeps per-session settings, projects and models in the session cache under "Settings",
 * "Projects" and "Models", and keeps the current selection under "Project" and "Model".
 * StartSession must run first: it fills those lists, then selects the first project and the first
 * model. ChangeProject swaps the project-scoped settings inside the cached list. The Get methods
 * read that cached list and return null when the cache or the key is missing.
 */
using System.Collections.Generic;
using System.Web.SessionState;
using Renlaza.ASMS.Business.Rules;
using Renlaza.ASMS.Entities;
using SettingInfo = Renlaza.ASMS.Entities.SettingInfo;
using Renlaza.Common.Entities;
using Renlaza.Common.Infraestructure;

namespace Renlaza.ASMS.Web
{
    /// <summary>
    /// Clase para manejo de settings posterior a la sesión iniciada
    /// </summary>
    public class SettingController
    {
        /// <summary>
        /// Carga los setting para el usuario, proyecto y modelo seleccionado
        /// </summary>
        public static void StartSession()
        {
            Interfaces.ISetting settingRule = Business.Factory.Resolve<Interfaces.ISetting>();
            Interfaces.IProjects projectRule = Business.Factory.Resolve<Interfaces.IProjects>();
            Interfaces.IModel modelRule = Business.Factory.Resolve<Interfaces.IModel>();

            List<SettingInfo> lstSearch = new List<SettingInfo>();
            List<ProjectInfo> lstProjects = new List<ProjectInfo>();
            List<ModelInfo> lstModels = new List<ModelInfo>();

            // Projects and models load whether or not an application context exists. Settings load
            // only when one does.
            lstProjects = projectRule.ListAll();
            lstModels = modelRule.List();

            if (!ReferenceEquals(ApplicationContext.Instance, null))
            {
                // The configured applications are copied into a list of application codes that
                // filters which settings are loaded.
                List<ApplicationCode> appCodes = new List<ApplicationCode>(((ConfigurationInstance)ApplicationContext.Instance).Applications);
                lstSearch.AddRange(settingRule.List(appCodes));
            }

            // These lists must be cached before ChangeProject and ChangeModel run, because both
            // read their data back from the cache.
            Generic.SetSessionCache(lstSearch, "Settings");
            Generic.SetSessionCache(lstProjects, "Projects");
            Generic.SetSessionCache(lstModels, "Models");

            // An empty list leaves "Project" or "Model" unset by this call.
            if (lstProjects.Count > 0)
                ChangeProject(lstProjects[0].Id);
            if (lstModels.Count > 0)
                ChangeModel(lstModels[0].Id);
        }

        /// <summary>
        /// Cambia settings dependiendo del proyecto seleccionado
        /// </summary>
        /// <param name="projectId">Id del proyecto seleccionado</param>
        public static void ChangeProject(int projectId)
        {
            if (!ReferenceEquals(Generic.GetSessionCache("Projects"), null))
            {
                foreach (ProjectInfo prj in ((List<ProjectInfo>)Generic.GetSessionCache("Projects")))
                {
                    // Each matching id overwrites "Project", so with duplicate ids the last match
                    // wins. With no match, the earlier selection stays.
                    if (prj.Id == projectId) Generic.SetSessionCache(prj, "Project");
                }
            }

            if (!ReferenceEquals(Generic.GetSessionCache("Settings"), null) && !ReferenceEquals(ApplicationContext.Instance, null))
            {
                List<SettingInfo> lstSearch = (List<SettingInfo>)Generic.GetSessionCache("Settings");
                Interfaces.ISetting settingRule = Business.Factory.Resolve<Interfaces.ISetting>();

                // Settings with a ProjectId are dropped and those without one are kept. For
                // example, 3 global settings plus 2 for project 1 become those 3 plus project 2's
                // settings after switching to project 2.
                lstSearch.RemoveAll(x => x.ProjectId != null);

                List<ApplicationCode> appCodes = new List<ApplicationCode>(((ConfigurationInstance)ApplicationContext.Instance).Applications);
                
                lstSearch.AddRange(settingRule.List(appCodes, projectId));

                // The list taken from the cache is changed in place and then stored again under
                // the same key.
                Generic.SetSessionCache(lstSearch, "Settings");
            }
        }

        /// <summary>
        /// Cambia settings dependiendo del modelo seleccionado
        /// </summary>
        /// <param name="modelId">Id del modelo seleccionado</param>
        public static void ChangeModel(int modelId)
        {
            if (!ReferenceEquals(Generic.GetSessionCache("Models"), null))
            {
                foreach (ModelInfo mdl in (List<ModelInfo>)Generic.GetSessionCache("Models"))
                {
                    // Only the selected model changes; settings are not reloaded for a model.
                    if (mdl.Id == modelId) Generic.SetSessionCache(mdl, "Model");
                }
            }
        }

        /// <summary>
        /// Retorna un setting booleano
        /// </summary>
        /// <param name="key">Llave de setting</param>
        public static bool? GetBool(string key, RenlazaType? type = null)
        {
            bool? settingBool = null;

            if (!ReferenceEquals(Generic.GetSessionCache("Settings"), null))
            {
                List<SettingInfo> lst = (List<SettingInfo>)Generic.GetSessionCache("Settings");

                // Find returns the first entry whose key matches. When a type is given, the
                // entry's Type must also match. Without a type, the first entry with that key wins
                // whatever its type.
                SettingInfo settingInfo = lst.Find(x =>
                {
                    if (x.Key == key)
                    {
                        if (type.HasValue)
                        {
                            return x.Type == type.Value;
                        }
                        return true;
                    }

                    return false;
                });

                if (!ReferenceEquals(settingInfo, null))
                {
                    // Only "1" and "True" give true. Any other value, including "true" in lower
                    // case, gives false rather than null.
                    settingBool = (settingInfo.Value == "1" || settingInfo.Value == "True");
                }
            }

            return settingBool;
        }

        /// <summary>
        /// Retorna un setting entero
        /// </summary>
        /// <param name="key">Llave de setting</param>
        public static int? GetInt(string key, RenlazaType? type = null)
        {
            int? settingInt = null;

            if (!ReferenceEquals(Generic.GetSessionCache("Settings"), null))
            {
                List<SettingInfo> lst = (List<SettingInfo>)Generic.GetSessionCache("Settings");

                SettingInfo settingInfo = lst.Find(x =>
                {
                    if (x.Key == key)
                    {
                        if (type.HasValue)
                        {
                            return x.Type == type.Value;
                        }
                        return true;
                    }

                    return false;
                });

                int iTemp;
                // A value that is not an integer gives null, the same as a missing key. For
                // example, "12" gives 12 and "abc" gives null.
                if (!ReferenceEquals(settingInfo, null) && int.TryParse(settingInfo.Value, out iTemp))
                {
                    settingInt = iTemp;
                }
            }

            return settingInt;
        }

        /// <summary>
        /// Retorna un string
        /// </summary>
        /// <param name="key">Key</param>
        public static string GetString(string key, RenlazaType? type = null)
        {
            string settingString = null;

            if (!ReferenceEquals(Generic.GetSessionCache("Settings"), null))
            {
                List<SettingInfo> lst = (List<SettingInfo>)Generic.GetSessionCache("Settings");

                SettingInfo settingInfo = lst.Find(x =>
                {
                    if (x.Key == key)
                    {
                        if (type.HasValue)
                        {
                            return x.Type == type.Value;
                        }
                        return true;
                    }

                    return false;
                });

                if (!ReferenceEquals(settingInfo, null))
                {
                    // The raw stored value is returned without conversion.
                    settingString = settingInfo.Value;
                }
            }

            return settingString;
        }
    }
}
