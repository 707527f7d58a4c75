/*
 * Tests password handling through IAuthentication.UpdateUserPassword, whose boolean tells whether
 * the change was accepted, and account updates through IAuthentication.UpdateUser and
 * IUser.Update. Added stores a user through IUser in its own container. Each later step uses
 * another container, so it reads what was stored.
 */
using Renlaza.ASMS.Interfaces;
using Renlaza.Backend.Tests.ASMS;
using Unity;
using Xunit;
using UserInfo = Renlaza.ASMS.Entities.UserInfo;

namespace Renlaza.Backend.Tests.Common
{
    public class UserAccountTests
    {
        /// <summary>
        /// Returns the same object that Add was given, so the tests rely on Add writing the new Id
        /// into it.
        /// </summary>
        private static UserInfo Added(string password)
        {
            var user = new UserInfo { Name = "Ana", UserName = "ana" + Unique.Id(), IsActive = true, Password = password };
            using (var container = AsmsContainer.Create())
            {
                container.Resolve<IUser>().Add(user);
            }
            return user;
        }

        [Fact]
        public void ThePasswordGivenToANewUser_LogsIn_AWrongOneIsRefused()
        {
            var user = Added("clave");
            using (var container = AsmsContainer.Create())
            {
                var authentication = container.Resolve<IAuthentication>();
                // The arguments are the user, the new password and the current one. A wrong
                // current password is refused; "clave" is accepted and replaced by "nueva".
                Assert.False(authentication.UpdateUserPassword(user.Id, "nueva", "otra"));
                Assert.True(authentication.UpdateUserPassword(user.Id, "nueva", "clave"));
                // "clave" is no longer the current password after the change above, so it is
                // refused.
                Assert.False(authentication.UpdateUserPassword(user.Id, "otra", "clave"));
            }
        }

        [Fact]
        public void AUserWithoutPassword_CannotLogIn_UntilOneIsSet()
        {
            var user = Added(null);
            using (var container = AsmsContainer.Create())
            {
                var authentication = container.Resolve<IAuthentication>();
                // A user with no password cannot pass an empty string as the current one.
                Assert.False(authentication.UpdateUserPassword(user.Id, "nueva", ""));
                // The two-argument form sets a password without asking for the current one.
                Assert.True(authentication.UpdateUserPassword(user.Id, "temporal"));
                Assert.True(authentication.UpdateUserPassword(user.Id, "nueva", "temporal"));
                // A random id matches no user, so false comes back instead of an exception.
                Assert.False(authentication.UpdateUserPassword(Unique.Id(), "temporal"));
            }
        }

        [Fact]
        public void UpdateUser_AndUserUpdateWithAPassword_WriteTheUsersAccount()
        {
            var user = Added("clave");
            using (var container = AsmsContainer.Create())
            {
                // UserName is not set on this object, and the assertion below expects the stored
                // UserName to be unchanged, so UpdateUser leaves it as it was.
                container.Resolve<IAuthentication>().UpdateUser(new UserInfo { Id = user.Id, Name = "Ana Torres", Email = "ana@renlaza.co", Mobil = "300", TimeZone = "SA Pacific Standard Time", CultureName = "es-CO" });
            }
            UserInfo stored;
            using (var container = AsmsContainer.Create())
            {
                stored = container.Resolve<IUser>().GetObject(user.Id);
            }
            Assert.Equal(("Ana Torres", "ana@renlaza.co", "300", "SA Pacific Standard Time", "es-CO", user.UserName),
                (stored.Name, stored.Email, stored.Mobil, stored.TimeZone, stored.CultureName, stored.UserName));
            // Setting Password on the loaded user and passing it to IUser.Update changes the
            // password; the check below proves it by accepting "nueva" as the current one.
            stored.Password = "nueva";
            using (var container = AsmsContainer.Create())
            {
                container.Resolve<IUser>().Update(stored);
            }
            using (var container = AsmsContainer.Create())
            {
                Assert.True(container.Resolve<IAuthentication>().UpdateUserPassword(user.Id, "otra", "nueva"));
            }
        }
    }
}
