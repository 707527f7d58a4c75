using Renlaza.ASMS.Data.Access;
using Renlaza.ASMS.Data.Context;
using Renlaza.Common.Entities;

namespace Renlaza.Common.Data.Access
{
    /// <summary>
    /// Acceso a datos de las configuraciones de importacion LDAP (<see cref="LdapConfigurationInfo"/>)
    /// </summary>
    public class LdapConfigurationDAO : BaseDAO<LdapConfigurationInfo, BaseContext>
    {
        /// <summary>
        /// Inicializa una nueva instancia de la clase <see cref="LdapConfigurationDAO"/>.
        /// </summary>
        /// <param name="context">Contexto de base de datos</param>
        public LdapConfigurationDAO(BaseContext context) : base(context) { }
    }
}
