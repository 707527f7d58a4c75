using Renlaza.ASMS.Entities;
using SettingInfo = Renlaza.ASMS.Entities.SettingInfo;
using Renlaza.Common.Entities;
using System.Collections.Generic;

namespace Renlaza.ASMS.Interfaces
{
    /// <summary>
    /// Interface ISetting
    /// </summary>
    public interface ISetting
    {
        /// <summary>
        /// Method that gets a ASMS configuration.
        /// </summary>
        /// <param name="key">Unique cnfiguration identifier.</param>
        /// <param name="appCode">Aplication code.</param>
        /// <param name="projectId">The project identifier.</param>
        /// <param name="type">The type.</param>
        /// <returns>The configuration value</returns>
        T GetValue<T>(string key, ApplicationCode appCode, int? projectId = null, RenlazaType? type = null);

        /// <summary>
        /// Method that set/update a ASMS configurations.
        /// </summary>
        /// <param name="key">Unique cnfiguration identifier.</param>
        /// <param name="appCode">Aplication code.</param>
        /// <param name="value">The new value for the configuration.</param>
        /// <param name="projectId"> The project identifier.</param>
        /// <param name="type">The type.</param>
        void SetValue<T>(string key, ApplicationCode appCode, T value, int? projectId = null, RenlazaType? type = null);

        /// <summary>
        /// List the current ASMS configurations.
        /// </summary>
        /// <param name="appCode">Aplication code.</param>
        /// <param name="projectId">The project id.</param>
        /// <param name="type">The type.</param>
        /// <returns>ASMS configuration.</returns>
        List<SettingInfo> List(ApplicationCode appCode, int? projectId = null, RenlazaType? type = null);

        /// <summary>
        /// Lists the items by projects.
        /// </summary>
        /// <param name="appCode">The application code.</param>
        /// <returns>List&lt;SettingInfo&gt;.</returns>
        List<SettingInfo> ListConfig(ApplicationCode appCode);

        /// <summary>
        /// List the current ASMS configurations.
        /// </summary>
        /// <param name="codes">Aplication codes.</param>
        /// <param name="projectId">The project id.</param>
        /// <param name="type">The type.</param>
        /// <returns>ASMS configuration.</returns>
        List<SettingInfo> List(List<ApplicationCode> codes, int? projectId = null, RenlazaType? type = null);

        /// <summary>
        /// Method to delete by project.
        /// </summary>
        /// <param name="projectId">The project identifier.</param>
        void DeletebyProject(int projectId);

        /// <summary>
        /// Method to add by project.
        /// </summary>
        /// <param name="projectId">The project identifier.</param>
        void AddbyProject(int projectId);
    }
}
