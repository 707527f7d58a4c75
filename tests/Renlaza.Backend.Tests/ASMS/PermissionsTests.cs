/*
 * Checks permissions against roles. A permission saved through BaseContext is returned by
 * SearchnoRole until AddPermission gives it to a role; after that, ListbyRole returns it. The
 * second test collects each role named in PrincipalPermission attributes on the public methods of
 * the assembly that holds the Permissions type, and requires every one of them to exist as a
 * permission name.
 */
using System.Linq;
using System.Security.Permissions;
using Renlaza.ASMS.Business.Rules;
using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Interfaces;
using Renlaza.Backend.Tests.Common;
using Renlaza.Common.Entities;
using Unity;
using Xunit;

namespace Renlaza.Backend.Tests.ASMS
{
    public class PermissionsTests
    {
        [Fact]
        public void ListbyRole_GivesThePermissionsGivenToTheRole_AndSearchnoRoleTheOthers()
        {
            var permission = new PermissionInfo { Name = "Casos.Ver " + Unique.Id(), IsActive = true, Application = ApplicationCode.RENLAZA_SERVICE_DESK };
            using (var context = new BaseContext())
            {
                context.Permissions.Add(permission);
                context.SaveChanges();
            }
            using (var suite = new Suite())
            {
                var role = new RoleInfo { Name = "Agente", IsActive = true, AppCode = ApplicationCode.RENLAZA_SERVICE_DESK };
                suite.Container.Resolve<IRoles>().Add(role);
                var permissions = suite.Container.Resolve<IPermission>();
                // The name carries a fresh id, so the search matches only this permission.
                Assert.Single(permissions.SearchnoRole(permission.Name, role.Id));

                suite.Container.Resolve<IRoles>().AddPermission(role.Id, permission.Id, false);

                Assert.Equal(new[] { permission.Name }, permissions.ListbyRole(role.Id).Select(x => x.Name));
                Assert.Empty(permissions.SearchnoRole(permission.Name, role.Id));
            }
        }

        [Fact]
        public void SchemaHasAPermissionForEachRoleTheRulesDemand()
        {
            // GetMethods returns public methods only, and Distinct drops roles demanded by more
            // than one method.
            var demanded = typeof(Permissions).Assembly.GetTypes().SelectMany(x => x.GetMethods())
                .SelectMany(x => x.GetCustomAttributes(typeof(PrincipalPermissionAttribute), false).Cast<PrincipalPermissionAttribute>())
                .Select(x => x.Role).Distinct().ToList();
            using (var suite = new Suite())
            {
                // The test relies on "*" with an unused role id returning the permissions to
                // compare by name.
                var names = suite.Container.Resolve<IPermission>().SearchnoRole("*", Unique.Id()).Select(x => x.Name);

                // Except leaves only the demanded roles that have no permission of that name, so
                // empty means all of them are covered.
                Assert.Empty(demanded.Except(names));
            }
        }
    }
}
