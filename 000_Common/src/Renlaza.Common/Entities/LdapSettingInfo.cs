using System.DirectoryServices.Protocols;

namespace Renlaza.Common.Entities
{
    /// <summary>
    /// Datos de conexion de un proveedor LDAP
    /// </summary>
    public class LdapSettingInfo
    {
        /// <summary>
        /// Servidor
        /// </summary>
        public string ServerName { get; set; }

        /// <summary>
        /// Tipo de autenticacion contra el servidor
        /// </summary>
        public AuthType AuthType { get; set; }
    }
}
