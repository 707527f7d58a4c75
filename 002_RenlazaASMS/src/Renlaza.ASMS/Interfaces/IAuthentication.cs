using Renlaza.ASMS.Entities;
using System.Collections.Generic;

namespace Renlaza.ASMS.Interfaces
{
    /// <summary>
    /// Autenticación de acceso a la aplicación: contraseñas de los usuarios y proveedores LDAP.
    /// </summary>
    public interface IAuthentication
    {
        /// <summary>
        /// Cambia la contraseña de un usuario validando la contraseña anterior.
        /// </summary>
        /// <param name="userId">Identificador del usuario</param>
        /// <param name="password">Nueva contraseña</param>
        /// <param name="oldPassword">Contraseña anterior</param>
        /// <returns>True si fue actualizada</returns>
        bool UpdateUserPassword(int userId, string password, string oldPassword);

        /// <summary>
        /// Cambia la contraseña de un usuario.
        /// </summary>
        /// <param name="userId">Identificador del usuario</param>
        /// <param name="password">Nueva contraseña</param>
        /// <returns>True si fue actualizada</returns>
        bool UpdateUserPassword(int userId, string password);

        /// <summary>
        /// Actualiza los datos básicos de un usuario.
        /// </summary>
        /// <param name="item">Usuario</param>
        void UpdateUser(UserInfo item);

        /// <summary>
        /// Lista los servidores de autenticación.
        /// </summary>
        /// <returns>Servidores de autenticación</returns>
        List<LdapInfo> ListServers();

        /// <summary>
        /// Envía al usuario una contraseña temporal y el enlace para cambiarla.
        /// </summary>
        /// <param name="userName">Login del usuario</param>
        /// <returns>True si el mensaje fue enviado</returns>
        bool RememberPassword(string userName);

        /// <summary>
        /// Cambia la contraseña de un usuario con el token enviado por correo.
        /// </summary>
        /// <param name="accesToken">Token cifrado con el usuario y la contraseña temporal</param>
        /// <param name="newPassword">Nueva contraseña</param>
        /// <returns>True si fue actualizada</returns>
        bool ChangeResetPassword(string accesToken, string newPassword);

        /// <summary>
        /// Lista los proveedores LDAP.
        /// </summary>
        /// <returns>Proveedores LDAP</returns>
        List<LdapInfo> List();

        /// <summary>
        /// Obtiene un proveedor LDAP.
        /// </summary>
        /// <param name="id">Identificador del proveedor</param>
        /// <returns>Proveedor LDAP</returns>
        LdapInfo Get(int id);

        /// <summary>
        /// Prueba la configuración de un proveedor LDAP.
        /// </summary>
        /// <param name="id">Identificador del proveedor</param>
        /// <returns>True si la configuración es correcta</returns>
        bool Test(int id);

        /// <summary>
        /// Agrega un proveedor LDAP.
        /// </summary>
        /// <param name="item">Proveedor LDAP</param>
        /// <returns>Identificador del proveedor</returns>
        int Add(LdapInfo item);

        /// <summary>
        /// Actualiza un proveedor LDAP.
        /// </summary>
        /// <param name="item">Proveedor LDAP</param>
        void Update(LdapInfo item);

        /// <summary>
        /// Elimina un proveedor LDAP.
        /// </summary>
        /// <param name="id">Identificador del proveedor</param>
        void Delete(int id);
    }
}
