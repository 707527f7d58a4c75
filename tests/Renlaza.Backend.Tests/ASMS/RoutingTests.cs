/*
 * Tests routings, which book a user over a time range with a catalogue cause and an optional
 * calendar. The first test saves a cause and creates two specialists in one project. It books the
 * other user over a range that covers the specialist's, then books the specialist. It checks the
 * pending list and the specialist's shift, and that ranges for the same user which overlap or
 * enclose the booked one throw DataAccessException. The second test stores three configurations on
 * one routing id and checks that ListConfig picks each by routing kind.
 */
using System;
using System.Linq;
using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Interfaces;
using Renlaza.Common.Entities;
using Renlaza.Common.Exceptions;
using Unity;
using Xunit;
using UserInfo = Renlaza.ASMS.Entities.UserInfo;

namespace Renlaza.Backend.Tests.ASMS
{
    public class RoutingTests
    {
        [Fact]
        public void AddRouting_BooksTheSpecialistsShift_ListsItAsPending_AndRefusesAnOverlappingOrEnclosingOne()
        {
            int project = Unique.Id();
            var cause = new CatalogValuesInfo { CatalogId = Unique.Id(), Key = "VAC", Value = "Vacaciones", Status = 1 };
            using (var context = new BaseContext())
            {
                context.CatalogValues.Add(cause);
                context.SaveChanges();
            }
            // Starts are spaced 10 minutes apart by Unique.Id, for example id 3 gives 30 minutes
            // in, and the ranges here run from 1 minute before the start to 9 minutes after.
            var start = new DateTime(2100, 1, 1).AddMinutes(10.0 * Unique.Id());
            using (var container = AsmsContainer.Create())
            {
                var user = new UserInfo { Name = "Jaime", UserName = "jaime" + Unique.Id(), IsActive = true };
                container.Resolve<IUser>().Add(user, project, RenlazaType.Specialist);
                var calendar = new CalendarInfo { Name = "Reemplazo" };
                container.Resolve<ICalendar>().Add(calendar);
                var routings = container.Resolve<IRouting>();
                // another user away over the whole period does not refuse Jaime's routing; only his own absences do
                var other = new UserInfo { Name = "Luis", UserName = "luis" + Unique.Id(), IsActive = true };
                container.Resolve<IUser>().Add(other, project, RenlazaType.Specialist);
                // The other user's range starts 1 minute before the specialist's and ends 4
                // minutes after it.
                routings.AddRouting(new RoutingInfo { UserId = other.Id, InitialDate = start.AddMinutes(-1), FinalDate = start.AddMinutes(9), CauseId = cause.Id, Active = 1 });
                var routing = new RoutingInfo { UserId = user.Id, InitialDate = start, FinalDate = start.AddMinutes(5), CauseId = cause.Id, Active = 1, CalendarId = calendar.Id };

                routings.AddRouting(routing);

                // Single also checks the routing is listed exactly once, with its user and cause
                // names filled in.
                var pending = routings.List(RoutingStage.PendingRouting, project).Single(x => x.Id == routing.Id);
                Assert.Equal(("Jaime", "Vacaciones"), (pending.UserName, pending.CauseName));
                Assert.DoesNotContain(routings.List(RoutingStage.Executed, project), x => x.Id == routing.Id);
                // A project id that was never used lists none of this project's routings.
                Assert.DoesNotContain(routings.List(RoutingStage.PendingRouting, Unique.Id()), x => x.Id == routing.Id);
                // Booking the routing created exactly one shift for the specialist, starting at
                // the routing's start.
                Assert.Equal(new DateTime?[] { start }, container.Resolve<IShifts>().ListbyUser(user.Id).Select(x => x.StartDate));
                // This range starts inside the booked 0 to 5 minute range, and the next one
                // encloses it; both are refused.
                Assert.Throws<DataAccessException>(() => routings.AddRouting(new RoutingInfo { UserId = user.Id, InitialDate = start.AddMinutes(1), FinalDate = start.AddMinutes(9), CauseId = cause.Id, Active = 1 }));
                Assert.Throws<DataAccessException>(() => routings.AddRouting(new RoutingInfo { UserId = user.Id, InitialDate = start.AddMinutes(-1), FinalDate = start.AddMinutes(9), CauseId = cause.Id, Active = 1 }));
            }
        }

        [Fact]
        public void ListConfig_GivesTheRoutingsConfigurationsOfTheKindAsked()
        {
            int routing = Unique.Id();
            using (var container = AsmsContainer.Create())
            {
                var routings = container.Resolve<IRouting>();
                routings.AddConfig(new RoutingConfigInfo { RoutingId = routing, CaseType = RenlazaType.Incidents });
                routings.AddConfig(new RoutingConfigInfo { RoutingId = routing, CaseType = RenlazaType.Article });
                // This configuration has no CaseType, and it is the one Approvals returns.
                routings.AddConfig(new RoutingConfigInfo { RoutingId = routing });

                // Incidents is listed under Cases and Article under Articles; each kind returns
                // only its own row.
                Assert.Equal(new RenlazaType?[] { RenlazaType.Incidents }, routings.ListConfig(routing, RoutingType.Cases).Select(x => x.CaseType));
                Assert.Equal(new RenlazaType?[] { RenlazaType.Article }, routings.ListConfig(routing, RoutingType.Articles).Select(x => x.CaseType));
                Assert.Equal(new RenlazaType?[] { null }, routings.ListConfig(routing, RoutingType.Approvals).Select(x => x.CaseType));
            }
        }
    }
}
