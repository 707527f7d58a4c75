/*
 * Tests IAuthentication.Test against an LDAP server. Tested saves the server settings in one
 * container and tests the saved id from another. A wrong bind password, a filter that matches no
 * user, and a user-name attribute that the users lack each make Test return false.
 */
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Interfaces;
using Renlaza.Backend.Tests.ASMS;
using Unity;
using Xunit;

namespace Renlaza.Backend.Tests.Common
{
    /// <summary>Against the slapd of tests/servers/ldap.sh.</summary>
    public class UserImporterTests
    {
        private static bool Tested(LdapInfo server)
        {
            using (var container = AsmsContainer.Create())
            {
                // Add returns the new id, which is stored back so the second container can test
                // the saved settings.
                server.Id = container.Resolve<IAuthentication>().Add(server);
            }
            using (var container = AsmsContainer.Create())
            {
                return container.Resolve<IAuthentication>().Test(server.Id);
            }
        }

        [Fact]
        public void Test_BindsWithTheConfiguredAccount_AndFindsUsersWithTheirUserName()
        {
            Assert.True(Tested(AuthProviderTests.Server()));
        }

        [Theory]
        [InlineData("mala", "(uid=*)", "uid")]
        [InlineData("renlaza", "(uid=nadie)", "uid")]
        [InlineData("renlaza", "(uid=*)", "employeeNumber")]
        public void Test_FailsOnAWrongPassword_AFilterWithoutUsers_OrUsersWithoutTheUserNameAttribute(string password, string filter, string userName)
        {
            Assert.False(Tested(AuthProviderTests.Server(password, filter, userName)));
        }
    }
}
