using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Interfaces;
using Renlaza.OBVERO.Factories;
using Unity;
using Xunit;

namespace Renlaza.Backend.Tests.ASMS
{
    public class AuthenticationTests
    {
        [Fact]
        public void UpdateUserAndPassword_GoToTheUsersSuiteAccount()
        {
            var user = new UserInfo { Name = "Luis", UserName = "luis" + Unique.Id(), IsActive = true, Password = "clave" };
            // A second container reads back what was saved rather than anything the first one
            // holds.
            using (var container = Registrations.Container(new OBVEROFactory()))
            {
                container.Resolve<IUser>().Add(user);
                var authentication = container.Resolve<IAuthentication>();

                authentication.UpdateUser(new UserInfo { Id = user.Id, Name = "Luis Mora", Email = "luis@renlaza.co", Mobil = "300", TimeZone = "SA Pacific Standard Time", CultureName = "es-CO" });
                // This form sets the password without asking for the current one.
                Assert.True(authentication.UpdateUserPassword(user.Id, "nueva"));
            }
            using (var container = Registrations.Container(new OBVEROFactory()))
            {
                var account = container.Resolve<IUser>().GetObject(user.Id);
                Assert.Equal(("Luis Mora", "luis@renlaza.co", "300", "SA Pacific Standard Time", "es-CO"), (account.Name, account.Email, account.Mobil, account.TimeZone, account.CultureName));
                // Passes with "nueva" as the last argument, which shows the earlier password
                // change was stored.
                Assert.True(container.Resolve<IAuthentication>().UpdateUserPassword(user.Id, "otra", "nueva"));
            }
        }
    }
}
