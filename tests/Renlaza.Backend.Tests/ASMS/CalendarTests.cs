/*
 * Builds an office calendar of five 8-to-16 weekday hours with one holiday and checks how the
 * calendar service counts working time. It covers the end date after a span of working hours, the
 * working time between two dates, and the rejection of overlapping hours. Each test makes its own
 * calendar.
 */
using System;
using System.Collections.Generic;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Interfaces;
using Unity;
using Xunit;

namespace Renlaza.Backend.Tests.ASMS
{
    public class CalendarTests
    {
        /// <summary>
        /// 3 June 2024 is a Monday, and every expected date below is counted from it.
        /// </summary>
        private static readonly DateTime Monday = new DateTime(2024, 6, 3);

        /// <summary>A calendar working Monday to Friday from 8 to 16, with Wednesday 5 June 2024 a holiday.</summary>
        private static int OfficeCalendar(ICalendar calendars)
        {
            var calendar = new CalendarInfo { Name = "Oficina " + Unique.Id() };
            calendars.Add(calendar);
            // Sunday's DayOfWeek is 0, so on a Sunday Week() gives the Monday after it.
            var week = Week();
            for (int day = 0; day < 5; day++)
            {
                calendars.AddHour(new CalendarHourInfo { CalendarId = calendar.Id, StartDate = week.AddDays(day).AddHours(8), EndDate = week.AddDays(day).AddHours(16) });
            }
            // Monday plus two days is Wednesday 5 June, the holiday.
            calendars.UpdateDates(calendar.Id.Value, new List<DateTime> { Monday.AddDays(2) });
            return calendar.Id.Value;
        }

        /// <summary>Monday of the present week: the hours are a week's pattern, given and read on the present week's days.</summary>
        private static DateTime Week() => DateTime.Today.AddDays(1 - (int)DateTime.Today.DayOfWeek);

        [Fact]
        public void FinalDate_CountsOnlyWorkingHours_SkippingHolidaysAndWeekends()
        {
            using (var container = AsmsContainer.Create())
            {
                var calendars = container.Resolve<ICalendar>();
                int calendar = OfficeCalendar(calendars);

                // 10 hours from Monday 8:00: 8 on Monday and 2 on Tuesday, ending Tuesday 10:00.
                Assert.Equal(Monday.AddDays(1).AddHours(10), calendars.FinalDateInternal(calendar, TimeSpan.FromHours(10), Monday.AddHours(8)));
                // 20 hours: 8 Monday, 8 Tuesday, none on the Wednesday holiday and 4 Thursday,
                // ending Thursday 12:00.
                Assert.Equal(Monday.AddDays(3).AddHours(12), calendars.FinalDateInternal(calendar, TimeSpan.FromHours(20), Monday.AddHours(8)));
                // 4 hours from Friday 14:00: 2 on Friday, the weekend skipped, then 2 on the next
                // Monday, ending at 10:00.
                Assert.Equal(Monday.AddDays(7).AddHours(10), calendars.FinalDateInternal(calendar, TimeSpan.FromHours(4), Monday.AddDays(4).AddHours(14)));
            }
        }

        [Fact]
        public void TotalTime_AddsTheWorkingHoursBetweenTwoDates()
        {
            using (var container = AsmsContainer.Create())
            {
                var calendars = container.Resolve<ICalendar>();
                int calendar = OfficeCalendar(calendars);

                // Monday 12:00 to Thursday 10:00 gives 4 + 8 + 0 for the holiday + 2 = 14 hours.
                Assert.Equal(TimeSpan.FromHours(14), calendars.TotalTime(calendar, Monday.AddHours(12), Monday.AddDays(3).AddHours(10)));
                // Saturday to Monday midnight spans only the weekend.
                Assert.Equal(TimeSpan.Zero, calendars.TotalTime(calendar, Monday.AddDays(5), Monday.AddDays(7)));
            }
        }

        [Fact]
        public void AddHour_IgnoresHoursOverlappingTheCalendarsOthers()
        {
            using (var container = AsmsContainer.Create())
            {
                var calendars = container.Resolve<ICalendar>();
                int calendar = OfficeCalendar(calendars);
                // Monday 10 to 12 lies inside Monday's 8-to-16 hour and is not added, while the
                // Saturday hour overlaps nothing and is added, so five hours become six.
                calendars.AddHour(new CalendarHourInfo { CalendarId = calendar, StartDate = Week().AddHours(10), EndDate = Week().AddHours(12) });
                calendars.AddHour(new CalendarHourInfo { CalendarId = calendar, StartDate = Week().AddDays(5).AddHours(10), EndDate = Week().AddDays(5).AddHours(12) });

                Assert.Equal(6, calendars.ListHours(calendar).Count);
            }
        }
    }
}
