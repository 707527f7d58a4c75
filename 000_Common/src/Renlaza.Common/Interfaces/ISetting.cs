using Renlaza.Common.Entities;
using System.Collections.Generic;

namespace Renlaza.Common.Interfaces
{
    /// <summary>
    /// Parametros de configuracion de las aplicaciones de la suite
    /// </summary>
    public interface ISetting
    {
        /// <summary>
        /// Obtiene el valor de un parametro.
        /// </summary>
        /// <typeparam name="T">Tipo del valor</typeparam>
        /// <param name="key">Llave</param>
        /// <param name="appCode">Aplicacion</param>
        /// <param name="defaultValue">Valor cuando el parametro no existe</param>
        /// <param name="projectId">Proyecto</param>
        /// <returns>Valor del parametro</returns>
        T GetValue<T>(string key, ApplicationCode appCode = ApplicationCode.ServiceManagement, T defaultValue = default(T), int? projectId = null);

        /// <summary>
        /// Crea o modifica el valor de un parametro.
        /// </summary>
        /// <typeparam name="T">Tipo del valor</typeparam>
        /// <param name="key">Llave</param>
        /// <param name="appCode">Aplicacion</param>
        /// <param name="value">Valor</param>
        /// <param name="projectId">Proyecto</param>
        void SetValue<T>(string key, ApplicationCode appCode, T value, int? projectId = null);

        /// <summary>
        /// Lista los parametros de una aplicacion.
        /// </summary>
        /// <param name="appCode">Aplicacion</param>
        /// <param name="projectId">Proyecto</param>
        /// <returns>Parametros</returns>
        List<SettingInfo> GetValue(ApplicationCode appCode, int? projectId = null);
    }
}
