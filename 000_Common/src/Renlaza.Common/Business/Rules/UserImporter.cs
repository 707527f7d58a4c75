using System.DirectoryServices;
using System.Linq;
using Renlaza.Common.Entities;
using Renlaza.Common.Interfaces;
using AuthType = System.DirectoryServices.Protocols.AuthType;

namespace Renlaza.Common.Business.Rules
{
    /// <summary>
    /// Importacion de usuarios desde un proveedor LDAP: se conecta al servidor del proveedor ("LDAP://" + nombre del
    /// servidor, p. ej. host:puerto/dc=empresa,dc=com) con la cuenta de la configuracion y busca los usuarios con su filtro.
    /// </summary>
    public class UserImporter : IUserImporter
    {
        /// <summary>
        /// Prueba la configuracion: la conexion con la cuenta configurada y la busqueda de usuarios con el filtro.
        /// </summary>
        /// <param name="provider">Proveedor</param>
        /// <param name="config">Configuracion de importacion</param>
        /// <returns>True si el filtro encuentra un usuario con el atributo del nombre de usuario (si esta asignado)</returns>
        public bool TestConfig(AuthProviderInfo provider, LdapConfigurationInfo config)
        {
            var options = config.Options ?? new LdapMappingOptionsInfo();
            var userName = config.FieldsList?.FirstOrDefault(x => x.RenlazaFieldName == LdapFieldType.UserName)?.LdapFieldName;

            using (var entry = new DirectoryEntry("LDAP://" + provider.Settings.ServerName, options.LdapUser, options.LdapPassword, GetAuthenticationType(provider.Settings.AuthType)))
            using (var searcher = new DirectorySearcher(entry))
            {
                if (!string.IsNullOrWhiteSpace(options.LdapFilterUser))
                {
                    searcher.Filter = options.LdapFilterUser;
                }
                if (!string.IsNullOrEmpty(userName))
                {
                    searcher.PropertiesToLoad.Add(userName);
                }

                SearchResult user = searcher.FindOne();
                return user != null && (string.IsNullOrEmpty(userName) || user.Properties.Contains(userName));
            }
        }

        /// <summary>
        /// Tipo de autenticacion de la conexion segun el del proveedor.
        /// </summary>
        private static AuthenticationTypes GetAuthenticationType(AuthType type)
        {
            switch (type)
            {
                case AuthType.Anonymous:
                    return AuthenticationTypes.Anonymous;
                case AuthType.Basic:
                    return AuthenticationTypes.None;
                default:
                    return AuthenticationTypes.Secure;
            }
        }
    }
}
