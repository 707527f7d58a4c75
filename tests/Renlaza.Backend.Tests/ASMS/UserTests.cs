using System.Collections.Generic;
using System.Linq;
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
        private const int ClientRole = 33016, SpecialistRole = 33251;

        /// <summary>The suite's audit trail (Renlaza.Common).</summary>
        private class Audit : Renlaza.Common.Interfaces.IAudit
        {
            public readonly List<AuditInfo> Records = new List<AuditInfo>();
            public ListDataInfo<AuditInfo> Search(AuditSearch search) => new ListDataInfo<AuditInfo> { Data = Records.Where(x => x.UserId == search.UserId).ToList() };
            public AuditInfo Create(AuditInfo item) { Records.Add(item); return item; }
            public void Delete(int id) => Records.RemoveAll(x => x.Id == id);
        }

        private static UserInfo NewUser(string name) => new UserInfo { Name = name, UserName = name + Unique.Id(), IsActive = true, Password = "clave" };

        private static UserInfo Added(string name, int project, RenlazaType type, bool active = true)
        {
            var user = NewUser(name);
            user.IsActive = active;
            using (var container = AsmsContainer.Create())
            {
                container.RegisterInstance<Renlaza.Common.Interfaces.IUser>(new SuiteAccounts());
                container.Resolve<IUser>().Add(user, project, type);
            }
            return user;
        }

        [Fact]
        public void Add_PutsTheSpecialistInTheProjectWithItsRole_AndHandsThePasswordToTheAccount()
        {
            int project = Unique.Id();
            var accounts = new SuiteAccounts();
            var user = NewUser("Ana");
            using (var container = AsmsContainer.Create())
            {
                container.RegisterInstance<Renlaza.Common.Interfaces.IUser>(accounts);
                container.Resolve<IUser>().Add(user, project, RenlazaType.Specialist);
            }
            using (var container = AsmsContainer.Create())
            {
                var users = container.Resolve<IUser>();
                Assert.Equal(new[] { user.Id }, users.ListSpecialistbyProject(project).Select(x => x.Id));
                Assert.Empty(users.ListClientbyProject(project));
                Assert.True(container.Resolve<IRoles>().UserHasRol(SpecialistRole, user.Id));
                Assert.False(users.GetObject(user.Id).IsBuiltin);
            }
            Assert.Equal("clave", accounts.Passwords[user.Id]);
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
                users.AddProject(user.Id, second, RenlazaType.Client);
                Assert.Equal(new[] { user.Id }, users.ListClientbyProject(second).Select(x => x.Id));

                users.DeleteProject(user.Id, first, RenlazaType.Client);
                Assert.Empty(users.ListClientbyProject(first));
                Assert.True(roles.UserHasRol(ClientRole, user.Id));

                users.DeleteProject(user.Id, second, RenlazaType.Client);
                Assert.False(roles.UserHasRol(ClientRole, user.Id));
            }
        }

        [Fact]
        public void ListAvailableSpecialistbyGroup_GivesTheGroupsOwner_WhenNoSpecialistIsAvailable()
        {
            int project = Unique.Id();
            var owner = Added("Carla", Unique.Id(), RenlazaType.Specialist);
            var group = new GroupInfo { Name = "Soporte", UserId = owner.Id, Active = 1 };
            using (var container = AsmsContainer.Create())
            {
                container.Resolve<IGroup>().Add(group, project, RenlazaType.Group);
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

                Assert.Equal(3, users.ListbyIds(ids, false).Count);
                Assert.Equal(new[] { specialist.Id, client.Id }, users.ListbyIds(ids, true).Select(x => x.Id).OrderBy(x => x));
                Assert.Equal(new[] { specialist.Id }, users.ListbyIds(ids, true, RenlazaType.Specialist, project).Select(x => x.Id));
                Assert.Empty(users.ListbyIds(ids, false, RenlazaType.Client, Unique.Id()));
            }
        }

        [Fact]
        public void Delete_RemovesTheUsersAuditRecordsAndTheUser()
        {
            var user = Added("Gina", Unique.Id(), RenlazaType.Specialist);
            var audit = new Audit();
            audit.Create(new AuditInfo { Id = 1, UserId = user.Id });
            audit.Create(new AuditInfo { Id = 2, UserId = user.Id + 1 });
            using (var container = AsmsContainer.Create())
            {
                container.RegisterInstance<Renlaza.Common.Interfaces.IAudit>(audit);
                container.Resolve<IUser>().Delete(user.Id);
                Assert.Null(container.Resolve<IUser>().GetObject(user.Id));
            }
            Assert.Equal(new[] { 2 }, audit.Records.Select(x => x.Id));
        }
    }
}
