/*
 * Checks that RoutingModule reassigns a case whose responsible user has an active absence covering
 * today. With a Users balance and no configuration, the case goes to the leader of its group,
 * which is the suite's user. With no balance on the absence but a Role configuration for the
 * project, group and incident type, the case goes to the configured user instead. Both tests seed
 * the absent user, the group and the absence through AddUserAway in BaseContext, then create the
 * case through IItems before running the module.
 */
using System;
using System.Collections.Generic;
using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Entities;
using Renlaza.Backend.Tests.Common;
using Renlaza.Common.Entities;
using Renlaza.QUAMELIO.Entities;
using Renlaza.QUAMELIO.Interfaces;
using Renlaza.QUAMELIO.Modules;
using Unity;
using Xunit;
using UserInfo = Renlaza.ASMS.Entities.UserInfo;

namespace Renlaza.Backend.Tests.QUAMELIO
{
    public class RoutingModuleTests
    {
        [Fact]
        public void Run_HandsTheCaseOfTheUserAway_ThatTheModulesUserHasOpened_ToItsGroupsLeader()
        {
            using (var suite = new Suite())
            {
                int model = Unique.Id();
                var (project, open, _) = suite.Project(RenlazaType.Incident, model);
                // The Users balance is set on the absence itself, so no routing configuration is
                // needed here.
                var (luis, group, _) = AddUserAway(suite, BalanceType.Users);
                var items = suite.Container.Resolve<IItems>();
                var item = items.Add(new ItemInfo { Type = RenlazaType.Incident, Subject = "Impresora", ProjectId = project, ModelId = model, StateId = open, GroupId = group.Id, ResponsibleId = luis.Id });
                // The case is read once before Run, matching the test name's condition that the
                // case has been opened; the second test has no such read.
                items.GetObject(item.Id);

                // Run takes its parameters as a string dictionary, here only the schedule id.
                new RoutingModule().Run(new Dictionary<string, string> { { ScheduleInfo.PARAMETER_SCHEDULE_ID, "10" } });

                // The expected responsible is the suite's user because AddUserAway makes that user
                // the group's leader.
                Assert.Equal(suite.UserId, items.GetObject(item.Id).ResponsibleId);
            }
        }

        [Fact]
        public void Run_HandsTheIncidentOfTheUserAway_ToTheUserOfItsRoleConfiguration()
        {
            using (var suite = new Suite())
            {
                int model = Unique.Id();
                var (project, open, _) = suite.Project(RenlazaType.Incident, model);
                // A null balance leaves the target to the routing configuration added below.
                var (luis, group, routing) = AddUserAway(suite, null);
                UserInfo marta;
                using (var db = new BaseContext())
                {
                    marta = db.Users.Add(new UserInfo { Name = "Marta", UserName = "marta" + Unique.Id(), IsActive = true });
                    db.SaveChanges();
                    // The configuration is keyed by absence, project, group and case type, and
                    // names Marta through UserId. It is added after the first SaveChanges so that
                    // marta.Id is already assigned.
                    db.RoutingConfigs.Add(new RoutingConfigInfo { RoutingId = routing.Id, ProjectId = project, GroupId = group.Id, CaseType = RenlazaType.Incident, Balance = BalanceType.Role, UserId = marta.Id });
                    db.SaveChanges();
                }
                var items = suite.Container.Resolve<IItems>();
                var item = items.Add(new ItemInfo { Type = RenlazaType.Incident, Subject = "Correo", ProjectId = project, ModelId = model, StateId = open, GroupId = group.Id, ResponsibleId = luis.Id });

                new RoutingModule().Run(new Dictionary<string, string> { { ScheduleInfo.PARAMETER_SCHEDULE_ID, "10" } });

                // Marta, not the group leader, is expected, so the Role configuration takes
                // precedence here.
                Assert.Equal(marta.Id, items.GetObject(item.Id).ResponsibleId);
            }
        }

        /// <summary>
        /// Luis, away today for a cause of his own with the given balance, and the group Soporte that the suite's user leads.
        /// </summary>
        private static (UserInfo luis, GroupInfo group, RoutingInfo routing) AddUserAway(Suite suite, BalanceType? balance)
        {
            // All rows are written in one BaseContext. The absence is saved in a second
            // SaveChanges because it needs the ids of Luis and the cause.
            using (var db = new BaseContext())
            {
                var luis = db.Users.Add(new UserInfo { Name = "Luis", UserName = "luis" + Unique.Id(), IsActive = true });
                // UserId on the group is the suite's user, which is what makes that user the
                // leader the first test expects.
                var group = db.Groups.Add(new GroupInfo { Name = "Soporte", UserId = suite.UserId, Active = 1 });
                // A unique CatalogId keeps this cause row apart from those of other runs.
                var cause = db.CatalogValues.Add(new CatalogValuesInfo { CatalogId = Unique.Id(), Key = "VAC", Value = "Vacaciones", Status = 1 });
                db.SaveChanges();
                // The period runs from today to tomorrow so that it covers the moment the module
                // runs.
                var routing = db.Routings.Add(new RoutingInfo { UserId = luis.Id, InitialDate = DateTime.Today, FinalDate = DateTime.Today.AddDays(1), CauseId = cause.Id, Active = 1, Balance = balance });
                db.SaveChanges();
                return (luis, group, routing);
            }
        }
    }
}
