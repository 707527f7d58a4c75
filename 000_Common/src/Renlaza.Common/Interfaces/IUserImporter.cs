using Renlaza.Common.Entities;

namespace Renlaza.Common.Interfaces
{
    /// <summary>
    /// Importacion de usuarios desde un proveedor LDAP
    /// </summary>
    public interface IUserImporter
    {
        /// <summary>
        /// Prueba la conexion y la configuracion de un proveedor LDAP.
        /// </summary>
        /// <param name="provider">Proveedor</param>
        /// <param name="config">Configuracion de importacion</param>
        /// <returns>True si la configuracion funciona</returns>
        bool TestConfig(AuthProviderInfo provider, LdapConfigurationInfo config);
    }
}
