/*
 * Checks that adding shifts refuses a shift that overlaps an earlier shift of the same user, but
 * accepts a later shift of that user and the same hours for another user. A calendar is added
 * first so that each shift can point at its id. The user's listing then reports the calendar name
 * of each accepted shift.
 */
using System;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Interfaces;
using Renlaza.Common.Exceptions;
using Unity;
using Xunit;

namespace Renlaza.Backend.Tests.ASMS
{
    public class ShiftsTests
    {
        [Fact]
        public void Add_RefusesAShiftOverlappingAnotherOfTheSameUser()
        {
            int user = Unique.Id();
            var day = DateTime.Today.AddDays(3);
            using (var container = AsmsContainer.Create())
            {
                var calendar = new CalendarInfo { Name = "Turnos" };
                container.Resolve<ICalendar>().Add(calendar);
                var shifts = container.Resolve<IShifts>();
                shifts.Add(new ShiftInfo { UserId = user, CalendarId = calendar.Id, StartDate = day.AddHours(8), EndDate = day.AddHours(16) });

                // The 15:00–20:00 shift overlaps the accepted 8:00–16:00 shift by one hour, so Add
                // is expected to throw.
                Assert.Throws<DataAccessException>(() => shifts.Add(new ShiftInfo { UserId = user, CalendarId = calendar.Id, StartDate = day.AddHours(15), EndDate = day.AddHours(20) }));
                // Starting at 17:00, after the first shift ends at 16:00, this shift does not
                // overlap and is accepted.
                shifts.Add(new ShiftInfo { UserId = user, CalendarId = calendar.Id, StartDate = day.AddHours(17), EndDate = day.AddHours(20) });
                shifts.Add(new ShiftInfo { UserId = user + 1, CalendarId = calendar.Id, StartDate = day.AddHours(8), EndDate = day.AddHours(16) });

                // Only two shifts of this user were accepted, 8–16 and 17–20, so two calendar
                // names come back.
                Assert.Equal(new[] { "Turnos", "Turnos" }, shifts.ListbyUser(user).ConvertAll(x => x.CalendarName));
                // Both accepted shifts lie three days ahead, and the test expects GetActivebyUser
                // to give null for them.
                Assert.Null(shifts.GetActivebyUser(user));
            }
        }
    }
}
