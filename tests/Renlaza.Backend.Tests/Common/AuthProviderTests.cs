/*
 * Stores and changes LDAP authentication providers through IAuthentication. Each step runs in its
 * own container, so reads come from the database. Server builds a provider for the test LDAP
 * server with an empty schedule and a unique name. Add is expected to save the schedule too, under
 * the name "LDAP Sync Schedule". Delete is expected to remove the schedule along with the
 * provider.
 */
using System;
using System.Linq;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Interfaces;
using Renlaza.Backend.Tests.ASMS;
using Renlaza.Common.Entities;
using Renlaza.Common.Interfaces;
using Unity;
using Xunit;
using AuthType = System.DirectoryServices.Protocols.AuthType;

namespace Renlaza.Backend.Tests.Common
{
    public class AuthProviderTests
    {
        /// <summary>The slapd of tests/servers/ldap.sh (port RENLAZA_LDAP_PORT).</summary>
        internal static LdapInfo Server(string password = "renlaza", string filter = "(uid=*)", string userName = "uid") => new LdapInfo
        {
            Name = "Renlaza " + Unique.Id(), Server = "127.0.0.1:" + (Environment.GetEnvironmentVariable("RENLAZA_LDAP_PORT") ?? "10389") + "/dc=renlaza,dc=test", AuthType = AuthType.Basic,
            User = "cn=admin,dc=renlaza,dc=test", Password = password, UserFilter = filter, UserName = userName, Email = "mail", NameField = "cn",
            Schedule = new ScheduleInfo()
        };

        [Fact]
        public void Add_KeepsTheServerWithItsImportConfigurationAndSchedule_AndTheDefaultProvider()
        {
            var server = Server();
            // Marked as default before Add. Afterwards it is expected to be the only default
            // provider in List.
            server.DefaultProvider = true;
            int id;
            using (var container = AsmsContainer.Create())
            {
                id = container.Resolve<IAuthentication>().Add(server);
            }
            using (var container = AsmsContainer.Create())
            {
                var authentication = container.Resolve<IAuthentication>();
                var stored = authentication.Get(id);
                // The password comes back as given. The comparison also covers the import fields:
                // filter, user name, mail and name attributes.
                Assert.Equal((server.Name, server.Server, AuthType.Basic, server.User, "renlaza", "(uid=*)", "uid", "mail", "cn"),
                    (stored.Name, stored.Server, stored.AuthType.Value, stored.User, stored.Password, stored.UserFilter, stored.UserName, stored.Email, stored.NameField));
                // The stored ScheduleId matches the loaded schedule's own Id.
                Assert.Equal(("LDAP Sync Schedule", stored.ScheduleId.Value), (stored.Schedule.Name, stored.Schedule.Id));
                Assert.True(stored.DefaultProvider);
                Assert.Equal(new[] { id }, authentication.List().Where(x => x.DefaultProvider).Select(x => x.Id));
            }
        }

        [Fact]
        public void Update_ChangesTheServerAndItsConfiguration_DeleteRemovesThemWithTheSchedule()
        {
            var server = Server();
            using (var container = AsmsContainer.Create())
            {
                server.Id = container.Resolve<IAuthentication>().Add(server);
            }
            using (var container = AsmsContainer.Create())
            {
                // The stored schedule is copied onto the object before Update. The check below
                // expects ScheduleId to stay that schedule's id.
                server.Schedule = container.Resolve<IAuthentication>().Get(server.Id).Schedule;
                server.Name = "Directorio";
                server.UserFilter = "(uid=ana)";
                container.Resolve<IAuthentication>().Update(server);
            }
            using (var container = AsmsContainer.Create())
            {
                var authentication = container.Resolve<IAuthentication>();
                var stored = authentication.Get(server.Id);
                Assert.Equal(("Directorio", "(uid=ana)", server.Schedule.Id), (stored.Name, stored.UserFilter, stored.ScheduleId.Value));
                authentication.Delete(server.Id);
                Assert.Null(authentication.Get(server.Id));
                // The schedule is looked up by its id through ISchedule to show that it was
                // deleted as well.
                Assert.Null(container.Resolve<ISchedule>().Get(server.Schedule.Id));
            }
        }
    }
}
