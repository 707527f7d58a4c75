using System.Collections.Generic;
using Renlaza.Common.Entities;

namespace Renlaza.Common.Interfaces
{
    /// <summary>
    /// Configuraciones de importacion de los proveedores LDAP
    /// </summary>
    public interface ILdapConfiguration
    {
        /// <summary>
        /// Obtiene las configuraciones de un proveedor LDAP.
        /// </summary>
        /// <param name="ldapId">Proveedor de autenticacion LDAP</param>
        /// <returns>Configuraciones</returns>
        List<LdapConfigurationInfo> GetConfig(int ldapId);

        /// <summary>
        /// Crea una configuracion.
        /// </summary>
        /// <param name="item">Configuracion</param>
        /// <returns>Configuracion creada</returns>
        LdapConfigurationInfo Create(LdapConfigurationInfo item);

        /// <summary>
        /// Actualiza una configuracion.
        /// </summary>
        /// <param name="item">Configuracion</param>
        /// <returns>Configuracion actualizada</returns>
        LdapConfigurationInfo Update(LdapConfigurationInfo item);

        /// <summary>
        /// Elimina una configuracion.
        /// </summary>
        /// <param name="id">Identificador de la configuracion</param>
        void Delete(int id);
    }
}
