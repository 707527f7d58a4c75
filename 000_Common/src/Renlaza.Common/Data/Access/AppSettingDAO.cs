using Renlaza.ASMS.Data.Access;
using Renlaza.ASMS.Data.Context;
using Renlaza.Common.Entities;

namespace Renlaza.Common.Data.Access
{
    /// <summary>
    /// Acceso a datos de los parametros de las aplicaciones de la suite (<see cref="AppSettingInfo"/>)
    /// </summary>
    public class AppSettingDAO : BaseDAO<AppSettingInfo, BaseContext>
    {
        /// <summary>
        /// Inicializa una nueva instancia de la clase <see cref="AppSettingDAO"/>.
        /// </summary>
        /// <param name="context">Contexto de base de datos</param>
        public AppSettingDAO(BaseContext context) : base(context) { }
    }
}
