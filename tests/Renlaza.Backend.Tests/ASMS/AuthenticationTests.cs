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
            int id = Unique.Id();
            var accounts = new SuiteAccounts();
            using (var container = Registrations.Container(new OBVEROFactory()))
            {
                container.RegisterInstance<Renlaza.Common.Interfaces.IUser>(accounts);
                var authentication = container.Resolve<IAuthentication>();

                authentication.UpdateUser(new UserInfo { Id = id, Name = "Luis", Email = "luis@renlaza.co", Mobil = "300", TimeZone = "SA Pacific Standard Time", CultureName = "es-CO" });
                Assert.True(authentication.UpdateUserPassword(id, "nueva"));
            }
            var account = accounts.Updated[id];
            Assert.Equal(("Luis", "luis@renlaza.co", "300", "SA Pacific Standard Time"), (account.Name, account.Email, account.Mobil, account.TimeZone));
            Assert.Equal("es-CO", accounts.Cultures[id]);
            Assert.Equal("nueva", accounts.Passwords[id]);
        }
    }
}
