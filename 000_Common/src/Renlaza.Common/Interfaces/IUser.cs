using Renlaza.Common.Entities;

namespace Renlaza.Common.Interfaces
{
    /// <summary>
    /// Usuarios de la suite (cuentas de acceso)
    /// </summary>
    public interface IUser
    {
        /// <summary>
        /// Obtiene un usuario.
        /// </summary>
        /// <param name="id">Identificador</param>
        /// <returns>Usuario o null si no existe</returns>
        UserInfo Get(int id);

        /// <summary>
        /// Modifica los datos de un usuario.
        /// </summary>
        /// <param name="item">Usuario</param>
        /// <returns>Usuario modificado</returns>
        UserInfo Update(UserInfo item);

        /// <summary>
        /// Cambia la contraseña de un usuario (se guarda cifrada).
        /// </summary>
        /// <param name="item">Usuario</param>
        /// <param name="password">Nueva contraseña</param>
        /// <returns>Usuario modificado</returns>
        UserInfo Update(UserInfo item, string password);

        /// <summary>
        /// Cambia el idioma (cultura) de un usuario.
        /// </summary>
        /// <param name="userId">Identificador del usuario</param>
        /// <param name="cultureName">Cultura, p.ej. es-CO</param>
        void SetUserCultureName(int userId, string cultureName);
    }
}
