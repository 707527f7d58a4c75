using System;
using Renlaza.ASMS.Data.Access;
using Renlaza.Common.Entities;
using Renlaza.Common.Interfaces;
using Renlaza.Common.Security;
using AccountInfo = Renlaza.ASMS.Entities.UserInfo;

namespace Renlaza.Common.Business.Rules
{
    /// <summary>
    /// Cuentas de acceso de la suite: son los usuarios de la plataforma (tabla AFW_USERS) con su contrasena en la
    /// tabla de autenticacion (AFW_USERS_AUTHENTICATION), cifrada como la verifica <see cref="RenlazaMembershipProvider"/>.
    /// </summary>
    public class UserAccount : IUser
    {
        private readonly Lazy<UserDAO> lazyModuleUser;
        private readonly Lazy<UserAuthenticationDAO> lazyModuleAuthentication;

        private UserDAO moduleUser => lazyModuleUser.Value;

        private UserAuthenticationDAO moduleAuthentication => lazyModuleAuthentication.Value;

        /// <summary>
        /// Inicializa una nueva instancia de la clase <see cref="UserAccount"/>.
        /// </summary>
        /// <param name="_lazyModuleUser">Acceso a los usuarios</param>
        /// <param name="_lazyModuleAuthentication">Acceso a las contrasenas</param>
        public UserAccount(Lazy<UserDAO> _lazyModuleUser, Lazy<UserAuthenticationDAO> _lazyModuleAuthentication)
        {
            lazyModuleUser = _lazyModuleUser;
            lazyModuleAuthentication = _lazyModuleAuthentication;
        }

        /// <inheritdoc />
        public UserInfo Get(int id)
        {
            AccountInfo user = moduleUser.GetObject(id);
            return user == null ? null : new UserInfo { Id = user.Id, Name = user.Name, Email = user.Email, Mobil = user.Mobil, Picture = user.Picture, TimeZone = user.TimeZone };
        }

        /// <inheritdoc />
        public UserInfo Update(UserInfo item)
        {
            AccountInfo user = moduleUser.GetObject(item.Id);
            user.Name = item.Name;
            user.Email = item.Email;
            user.Mobil = item.Mobil;
            user.Picture = item.Picture;
            user.TimeZone = item.TimeZone;
            moduleUser.Update(user);
            return item;
        }

        /// <summary>
        /// Cambia la contrasena de un usuario (sin contrasena, la cuenta queda como estaba).
        /// </summary>
        /// <param name="item">Usuario</param>
        /// <param name="password">Nueva contrasena</param>
        /// <returns>Usuario</returns>
        public UserInfo Update(UserInfo item, string password)
        {
            if (password != null)
            {
                var auth = moduleAuthentication.GetObject(item.Id);
                RenlazaMembershipProvider.SetPassword(auth, password);
                auth.PasswordChangeDate = DateTime.Now;
                auth.PasswordChangeRequestDate = null;
                moduleAuthentication.Update(auth);
            }
            return item;
        }

        /// <inheritdoc />
        public void SetUserCultureName(int userId, string cultureName)
        {
            AccountInfo user = moduleUser.GetObject(userId);
            user.CultureName = cultureName;
            moduleUser.Update(user);
        }
    }
}
