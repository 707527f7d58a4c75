/*
 * Checks project groups in three cases. A group is added with its owner as a specialist member. A
 * group is linked to a project by running the row that example.sql inserts. The calendar that
 * applies now is chosen. Each test uses a fresh project id, so it finds only its own groups.
 */
using System;
using System.IO;
using System.Linq;
using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Interfaces;
using Renlaza.Backend.Tests.Common;
using Unity;
using Xunit;

namespace Renlaza.Backend.Tests.ASMS
{
    public class GroupTests
    {
        [Fact]
        public void Add_PutsTheGroupInTheProjectWithItsOwnerAsMember()
        {
            int project = Unique.Id();
            var owner = new UserInfo { Name = "Hugo", UserName = "hugo" + Unique.Id(), IsActive = true };
            var group = new GroupInfo { Name = "Redes", Active = 1 };
            using (var container = AsmsContainer.Create())
            {
                // The owner is added as a project specialist first, so the group can take the
                // owner's generated id.
                container.Resolve<IUser>().Add(owner, project, RenlazaType.Specialist);
                group.UserId = owner.Id;
                container.Resolve<IGroup>().Add(group, project, RenlazaType.Group);
            }
            using (var container = AsmsContainer.Create())
            {
                Assert.Equal(new[] { group.Id }, container.Resolve<IGroup>().ListGroupbyProject(project).Select(x => x.Id));
                // The owner named by UserId is the group's only specialist in the project.
                Assert.Equal(new[] { owner.Id }, container.Resolve<IUser>().ListSpecialistbyGroup(group.Id, project).Select(x => x.Id));
            }
        }

        [Fact]
        public void ListGroupbyProject_ListsAGroupPutInTheProjectAsExampleSqlPutsSoporte()
        {
            // Single requires example.sql in the test's base directory to hold exactly one INSERT
            // into ASMS_PROJECT_GROUP, and that same statement is then run.
            string row = File.ReadLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "example.sql")).Single(x => x.StartsWith("INSERT INTO \"ASMS_PROJECT_GROUP\""));
            using (var suite = new Suite())
            using (var context = new BaseContext())
            {
                var group = context.Groups.Add(new GroupInfo { Name = "Soporte", UserId = suite.UserId, Active = 1 });
                context.SaveChanges();
                int project = Unique.Id();
                // The script's group and project values are swapped for the new group and a fresh
                // project id. The group being listed shows that the script's row fits what
                // ListGroupbyProject reads.
                context.Database.ExecuteSqlCommand(row.Replace("VALUES (1, 1,", "VALUES (" + group.Id + ", " + project + ","));

                Assert.Equal(new[] { group.Id }, suite.Container.Resolve<IGroup>().ListGroupbyProject(project).Select(x => x.Id));
            }
        }

        [Fact]
        public void GetCurrentCalendar_IsTheActiveShiftsCalendar_ElseTheGroupsCalendarInTheProject()
        {
            int project = Unique.Id();
            var group = new GroupInfo { Name = "Mesa", UserId = Unique.Id(), Active = 1 };
            var office = new CalendarInfo { Name = "Oficina" };
            var night = new CalendarInfo { Name = "Noche" };
            using (var container = AsmsContainer.Create())
            {
                var groups = container.Resolve<IGroup>();
                container.Resolve<ICalendar>().Add(office);
                container.Resolve<ICalendar>().Add(night);
                groups.Add(group, project, RenlazaType.Group);
                // The last argument sets the office calendar as the group's calendar in the
                // project.
                groups.UpdateProfile(group.Id, project, null, office.Id);
                Assert.Equal(office.Id, groups.GetCurrentCalendar(group.Id, project));

                // The shift runs from an hour ago to an hour ahead, so it covers now, and its
                // night calendar replaces the group's calendar.
                container.Resolve<IShifts>().Add(new ShiftInfo { GroupId = group.Id, CalendarId = night.Id, StartDate = DateTime.Now.AddHours(-1), EndDate = DateTime.Now.AddHours(1) });
                Assert.Equal(night.Id, groups.GetCurrentCalendar(group.Id, project));
            }
        }
    }
}
