/*
 * Tests the user module. It covers adding a user to a project by type with the matching role, and
 * handing over the password. It also covers dropping projects while the client role is kept until
 * the last one, the group owner fallback, filtering by ids, and deleting a user with their audit
 * rows. NewUser and Added create users with unique user names. Added saves each user in its own
 * container, so the reads that follow in another container see the saved rows.
 */
using System;
using System.Linq;
using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Interfaces;
using Renlaza.Common.Entities;
using Unity;
using Xunit;
using UserInfo = Renlaza.ASMS.Entities.UserInfo;

namespace Renlaza.Backend.Tests.ASMS
{
    public class UserTests
    {
        /// <summary>
        /// These are the role ids the tests expect Add to grant to clients and to specialists.
        /// </summary>
        private const int ClientRole = 33016, SpecialistRole = 33251;

        /// <summary>
        /// "clave" is the old password that the password test later changes.
        /// </summary>
        private static UserInfo NewUser(string name) => new UserInfo { Name = name, UserName = name + Unique.Id(), IsActive = true, Password = "clave" };

        private static UserInfo Added(string name, int project, RenlazaType type, bool active = true)
        {
            var user = NewUser(name);
            // Added can create an inactive user, which the ListbyIds test needs.
            user.IsActive = active;
            using (var container = AsmsContainer.Create())
            {
                container.Resolve<IUser>().Add(user, project, type);
            }
            return user;
        }

        [Fact]
        public void Add_PutsTheSpecialistInTheProjectWithItsRole_AndHandsThePasswordToTheAccount()
        {
            int project = Unique.Id();
            var user = NewUser("Ana");
            using (var container = AsmsContainer.Create())
            {
                container.Resolve<IUser>().Add(user, project, RenlazaType.Specialist);
            }
            // A second container reads back what the first one saved.
            using (var container = AsmsContainer.Create())
            {
                var users = container.Resolve<IUser>();
                Assert.Equal(new[] { user.Id }, users.ListSpecialistbyProject(project).Select(x => x.Id));
                Assert.Empty(users.ListClientbyProject(project));
                Assert.True(container.Resolve<IRoles>().UserHasRol(SpecialistRole, user.Id));
                Assert.False(users.GetObject(user.Id).IsBuiltin);
                // Changing the password from "clave" to "nueva" succeeds only if the account
                // received the password on Add.
                Assert.True(container.Resolve<IAuthentication>().UpdateUserPassword(user.Id, "nueva", "clave"));
            }
        }

        [Fact]
        public void DeleteProject_KeepsTheClientRoleUntilTheLastProject()
        {
            int first = Unique.Id(), second = Unique.Id();
            var user = Added("Beto", first, RenlazaType.Client);
            using (var container = AsmsContainer.Create())
            {
                var users = container.Resolve<IUser>();
                var roles = container.Resolve<IRoles>();
                // The user is now a client in two projects.
                users.AddProject(user.Id, second, RenlazaType.Client);
                Assert.Equal(new[] { user.Id }, users.ListClientbyProject(second).Select(x => x.Id));

                users.DeleteProject(user.Id, first, RenlazaType.Client);
                Assert.Empty(users.ListClientbyProject(first));
                // The user is still a client in the second project, so the client role stays.
                Assert.True(roles.UserHasRol(ClientRole, user.Id));

                users.DeleteProject(user.Id, second, RenlazaType.Client);
                // Once the last project is removed, the client role is gone.
                Assert.False(roles.UserHasRol(ClientRole, user.Id));
            }
        }

        [Fact]
        public void ListAvailableSpecialistbyGroup_GivesTheGroupsOwner_WhenNoSpecialistIsAvailable()
        {
            int project = Unique.Id();
            // The owner is a specialist in another project, so no specialist is available in this
            // one.
            var owner = Added("Carla", Unique.Id(), RenlazaType.Specialist);
            var group = new GroupInfo { Name = "Soporte", UserId = owner.Id, Active = 1 };
            using (var container = AsmsContainer.Create())
            {
                container.Resolve<IGroup>().Add(group, project, RenlazaType.Group);
                // With no specialist available in the project, the group's owner is returned
                // instead.
                Assert.Equal(new[] { owner.Id }, container.Resolve<IUser>().ListAvailableSpecialistbyGroup(group.Id, project).Select(x => x.Id));
            }
        }

        [Fact]
        public void ListbyIds_FiltersByActiveTypeAndProject()
        {
            int project = Unique.Id();
            var specialist = Added("Dora", project, RenlazaType.Specialist);
            var client = Added("Elias", project, RenlazaType.Client);
            var inactive = Added("Fabio", project, RenlazaType.Specialist, active: false);
            using (var container = AsmsContainer.Create())
            {
                var users = container.Resolve<IUser>();
                var ids = new[] { specialist.Id, client.Id, inactive.Id };

                // Without the active filter all three users come back.
                Assert.Equal(3, users.ListbyIds(ids, false).Count);
                // The active filter drops the inactive Fabio.
                Assert.Equal(new[] { specialist.Id, client.Id }, users.ListbyIds(ids, true).Select(x => x.Id).OrderBy(x => x));
                // Filtering by type and project also drops the client.
                Assert.Equal(new[] { specialist.Id }, users.ListbyIds(ids, true, RenlazaType.Specialist, project).Select(x => x.Id));
                // A fresh project id has no members, so nothing comes back.
                Assert.Empty(users.ListbyIds(ids, false, RenlazaType.Client, Unique.Id()));
            }
        }

        [Fact]
        public void Delete_RemovesTheUsersAuditRecordsAndTheUser()
        {
            var user = Added("Gina", Unique.Id(), RenlazaType.Specialist);
            int other = Unique.Id();
            using (var container = AsmsContainer.Create())
            {
                var audit = container.Resolve<Renlaza.Common.Interfaces.IAudit>();
                audit.Create(new AuditInfo { Application = ApplicationCode.Main, UserId = user.Id, PermissionId = 1, StartDate = DateTime.Now });
                // A second audit row for another user id shows that Delete removes only the
                // deleted user's rows.
                audit.Create(new AuditInfo { Application = ApplicationCode.Main, UserId = other, PermissionId = 1, StartDate = DateTime.Now });

                container.Resolve<IUser>().Delete(user.Id);
                Assert.Null(container.Resolve<IUser>().GetObject(user.Id));
                var audits = container.Resolve<BaseContext>().UserAudits;
                Assert.False(audits.Any(x => x.UserId == user.Id));
                Assert.True(audits.Any(x => x.UserId == other));
            }
        }
    }
}
