using System;
using System.Linq;
using System.Security.Cryptography;
using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Entities;
using Renlaza.Common.Util;

namespace Renlaza.Common.Security
{
    /// <summary>
    /// Contrasenas de los usuarios en el almacen propio (tabla de autenticacion de usuarios).
    /// La contrasena se guarda como PBKDF2 (Rfc2898, 10000 iteraciones) con una sal aleatoria, ambas en Base64.
    /// </summary>
    public class RenlazaMembershipProvider
    {
        /// <summary>
        /// Iteraciones de la derivacion
        /// </summary>
        private const int Iterations = 10000;

        /// <summary>
        /// Obtiene la identidad de un usuario.
        /// </summary>
        /// <param name="userId">Identificador del usuario</param>
        /// <returns>Identidad (Name es el nombre de usuario) o null si no existe</returns>
        public RenlazaIdentity GetUser(int userId)
        {
            using (var context = new BaseContext())
            {
                UserInfo user = context.Users.AsNoTracking().FirstOrDefault(x => x.Id == userId);
                return user == null ? null : new RenlazaIdentity(user.Id, user.UserName);
            }
        }

        /// <summary>
        /// Cambia la contrasena de un usuario si la contrasena actual es correcta.
        /// </summary>
        /// <param name="userName">Nombre de usuario</param>
        /// <param name="providerId">Proveedor de autenticacion (la contrasena se cambia en el almacen propio)</param>
        /// <param name="oldPassword">Contrasena actual</param>
        /// <param name="newPassword">Contrasena nueva</param>
        /// <returns>True si se cambio</returns>
        public bool ChangePassword(string userName, int? providerId, string oldPassword, string newPassword)
        {
            return this.Change(userName, oldPassword, newPassword, false);
        }

        /// <summary>
        /// Cambia la contrasena de un usuario con la contrasena temporal de un restablecimiento pendiente.
        /// </summary>
        /// <param name="userName">Nombre de usuario</param>
        /// <param name="providerId">Proveedor de autenticacion (la contrasena se cambia en el almacen propio)</param>
        /// <param name="resetPassword">Contrasena temporal entregada por <see cref="ResetPassword"/></param>
        /// <param name="newPassword">Contrasena nueva</param>
        /// <returns>True si se cambio</returns>
        public bool ChangeResetPassword(string userName, int? providerId, string resetPassword, string newPassword)
        {
            return this.Change(userName, resetPassword, newPassword, true);
        }

        /// <summary>
        /// Genera una contrasena temporal y marca el restablecimiento como pendiente; la contrasena temporal se guarda en el
        /// token de acceso ("sal:contrasena") y la contrasena del usuario sigue vigente hasta que se cambia con la temporal.
        /// </summary>
        /// <param name="userName">Nombre de usuario</param>
        /// <returns>Contrasena temporal o null si el usuario no existe</returns>
        public string ResetPassword(string userName)
        {
            using (var context = new BaseContext())
            {
                UserAuthenticationInfo auth = GetAuthentication(context, userName);
                if (auth == null)
                {
                    return null;
                }
                string password = Convert.ToBase64String(RandomBytes(9));
                var pending = new UserAuthenticationInfo();
                SetPassword(pending, password);
                auth.AccessToken = pending.PasswordSalt + ":" + pending.Password;
                auth.PasswordChangeRequestDate = DateTime.Now;
                context.SaveChanges();
                return password;
            }
        }

        /// <summary>
        /// Cambia la contrasena si la contrasena actual es correcta.
        /// </summary>
        private bool Change(string userName, string oldPassword, string newPassword, bool reset)
        {
            using (var context = new BaseContext())
            {
                UserAuthenticationInfo auth = GetAuthentication(context, userName);
                if (auth == null || (reset && !auth.PasswordChangeRequestDate.HasValue) || !Verify(reset ? Pending(auth) : auth, oldPassword))
                {
                    return false;
                }
                SetPassword(auth, newPassword);
                auth.PasswordChangeDate = DateTime.Now;
                auth.PasswordChangeRequestDate = null;
                auth.AccessToken = "";
                context.SaveChanges();
                return true;
            }
        }

        /// <summary>
        /// Obtiene el registro de autenticacion de un usuario.
        /// </summary>
        private static UserAuthenticationInfo GetAuthentication(BaseContext context, string userName)
        {
            UserInfo user = context.Users.AsNoTracking().FirstOrDefault(x => x.UserName == userName);
            return user == null ? null : context.UserAuthentications.Find(user.Id);
        }

        /// <summary>
        /// Contrasena temporal del restablecimiento pendiente, guardada en el token de acceso.
        /// </summary>
        private static UserAuthenticationInfo Pending(UserAuthenticationInfo auth)
        {
            string[] token = (auth.AccessToken ?? "").Split(':');
            return new UserAuthenticationInfo { PasswordSalt = token[0], Password = token.Length > 1 ? token[1] : null };
        }

        /// <summary>
        /// Guarda la contrasena con una sal nueva.
        /// </summary>
        internal static void SetPassword(UserAuthenticationInfo auth, string password)
        {
            byte[] salt = RandomBytes(16);
            auth.PasswordSalt = Convert.ToBase64String(salt);
            auth.Password = Hash(password, salt);
        }

        /// <summary>
        /// Verifica una contrasena contra la guardada.
        /// </summary>
        private static bool Verify(UserAuthenticationInfo auth, string password)
        {
            return !string.IsNullOrEmpty(auth.PasswordSalt) && password != null
                && auth.Password == Hash(password, Convert.FromBase64String(auth.PasswordSalt));
        }

        /// <summary>
        /// Deriva la contrasena con la sal.
        /// </summary>
        private static string Hash(string password, byte[] salt)
        {
            using (var derive = new Rfc2898DeriveBytes(password, salt, Iterations))
            {
                return Convert.ToBase64String(derive.GetBytes(20));
            }
        }

        /// <summary>
        /// Bytes aleatorios.
        /// </summary>
        private static byte[] RandomBytes(int count)
        {
            byte[] bytes = new byte[count];
            using (var random = RandomNumberGenerator.Create())
            {
                random.GetBytes(bytes);
            }
            return bytes;
        }
    }
}
