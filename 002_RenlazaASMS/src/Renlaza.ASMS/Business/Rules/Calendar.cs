namespace Renlaza.ASMS.Business.Rules
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Renlaza.ASMS.Entities;

    using Common.Entities;

    using Interfaces;

    using Data.Access;
    using Data.Context;
    using Exceptions;
    using System.Security.Permissions;

    /// <summary>
    /// Defines methods to calendars management
    /// </summary>
    public class Calendar : ICalendar, ISearchable
    {

        private readonly BaseContext context;
        private readonly Lazy<CalendarDAO> lazyModuleCalendar;
        private readonly Lazy<CalendarDayDAO> lazyModuleDay;
        private readonly Lazy<CalendarHourDAO> lazyModuleHour;
        /// <summary>
        /// Calendar modules
        /// </summary>
        private CalendarDAO moduleCalendar
        {
            get { return lazyModuleCalendar.Value; }
        }
        /// <summary>
        /// CalendarDay modules
        /// </summary>
        private CalendarDayDAO moduleDay
        {
            get { return lazyModuleDay.Value; }
        }
        /// <summary>
        /// CalendarHour modules
        /// </summary>
        private CalendarHourDAO moduleHour
        {
            get { return lazyModuleHour.Value; }
        }
        /// <summary>
        /// Inicializa una nueva instancia de la clase Calendar.
        /// </summary>
        public Calendar(BaseContext _context, Lazy<CalendarDAO> _lazyModuleCalendar,
            Lazy<CalendarDayDAO> _lazyModuleDay, Lazy<CalendarHourDAO> _lazyModuleHour)
        {
            context = _context;
            lazyModuleCalendar = _lazyModuleCalendar;
            lazyModuleDay = _lazyModuleDay;
            lazyModuleHour = _lazyModuleHour;
        }

        #region ICalendar Miembros
        /// <summary>
        /// Permite listar todos los work calendars
        /// </summary>
        /// <returns>Returns a list of work calendars</returns>
        [ExceptionCallHandler]
        [PrincipalPermission(SecurityAction.Demand, Role = "Calendars.List")]
        public List<CalendarInfo> List()
        {
            return this.ListInternal();
        }
        /// <summary>
        /// Lists the active.
        /// </summary>
        /// <param name="date">The date.</param>
        /// <returns></returns>
        public List<CalendarInfo> ListActive(DateTime date)
        {
            return moduleCalendar.ListActive(date);
        }
        /// <summary>
        /// Lists the internal.
        /// </summary>
        /// <returns></returns>
        public List<CalendarInfo> ListInternal()
        {
            return moduleCalendar.List();
        }
        /// <summary>
        /// Permite listar los valores de filtros.
        /// </summary>
        /// <param name="filter">The filter.</param>
        /// <param name="projectId">The project identifier.</param>
        /// <param name="modelId">The model identifier.</param>
        /// <param name="type">The type.</param>
        /// <param name="searchType">Type of the search.</param>
        /// <returns></returns>
        [ExceptionCallHandler]
        public List<SearchValue> ListSearchValues(string filter, int projectId, int modelId, RenlazaType type, string searchType)
        {
            List<SearchValue> result = new List<SearchValue>();

            foreach (var item in this.moduleCalendar.List())
            {
                SearchValue search = new SearchValue();
                search.Name = item.Name;
                search.Id = item.Id.ToString();
                result.Add(search);
            }

            return result;
        }
        /// <summary>
        /// Permite eliminar un work calendar
        /// </summary>
        /// <param name="id">Codigo del work calendar</param>
        [ExceptionCallHandler]
        [PrincipalPermissionAttribute(SecurityAction.Demand, Role = "Calendars.Delete")]
        public void Delete(int id)
        {
            // The calendar's day and hour rows are removed before the calendar itself, and all
            // three deletes share one transaction, so a failure part way leaves everything in
            // place.
            using (var transaction = context.Database.BeginTransaction())
            {
                try
                {
                    this.moduleDay.DeletebyCalendar(id);
                    this.moduleHour.DeletebyCalendar(id);
                    this.moduleCalendar.Delete(id);
                    transaction.Commit();
                }
                catch (Exception)
                {
                    transaction.Rollback();
                    throw;
                }
            }
        }
        /// <summary>
        /// Deletes the hour.
        /// </summary>
        /// <param name="id">The identifier.</param>
        [ExceptionCallHandler]
        public void DeleteHour(int id)
        {
            this.moduleHour.Delete(id);
        }
        /// <summary>
        /// Permite obtener los datos de un work calendar
        /// </summary>
        /// <param name="id">Codigo del calendario</param>
        /// <returns>Returns a work calendar entity</returns>
        [ExceptionCallHandlerAttribute]
        [PrincipalPermissionAttribute(SecurityAction.Demand, Role = "Calendars.GetObject")]
        public CalendarInfo GetObject(int id)
        {
            return this.moduleCalendar.GetObject(id);
        }
        /// <summary>
        /// Permite actualizar los datos de un calendario
        /// </summary>
        /// <param name="item">Entidad calendar</param>
        [ExceptionCallHandlerAttribute]
        [PrincipalPermissionAttribute(SecurityAction.Demand, Role = "Calendars.Update")]
        public void Update(CalendarInfo item)
        {
            this.moduleCalendar.Update(item);
        }
        /// <summary>
        /// Updates the hour.
        /// </summary>
        /// <param name="item">The item.</param>
        [ExceptionCallHandler]
        public void UpdateHour(CalendarHourInfo item)
        {
            // An hour span that overlaps another span of the same calendar is not saved, and no
            // error is raised.
            if (!this.ExistsOverlap(item))
            {
                this.moduleHour.Update(item);
            }
        }

        /// <summary>
        /// Permite agregar un calendar
        /// </summary>
        /// <param name="item">Entidad work calendar</param>
        [ExceptionCallHandlerAttribute]
        [PrincipalPermissionAttribute(SecurityAction.Demand, Role = "Calendars.Add")]
        public void Add(CalendarInfo item)
        {
            this.moduleCalendar.Add(item);
        }

        /// <summary>
        /// Determines whether [has overlap] [the specified item].
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns>
        ///   <c>true</c> if [has overlap] [the specified item]; otherwise, <c>false</c>.
        /// </returns>
        private bool ExistsOverlap(CalendarHourInfo item)
        {
            // result is always true, so sum becomes true on the first overlap found and stays
            // true.
            bool result = true;
            bool sum = false;
            // CalendarId must have a value, or Value throws before any comparison.
            foreach (var itemComporation in this.ListHours(item.CalendarId.Value))
            {
                // A new span (Id 0) is checked against every stored span. An existing span skips
                // only itself, so it can be moved within its own range.
                if (item.Id == 0 || item.Id != itemComporation.Id)
                {
                    // These three tests catch an existing span that covers the new start, covers
                    // the new end, or lies inside the new span. Spans that only touch count as
                    // free. For example, 08:00-12:00 and 12:00-14:00 do not overlap.
                    if ((itemComporation.StartDate <= item.StartDate && itemComporation.EndDate > item.StartDate) ||
                        (itemComporation.StartDate < item.EndDate && itemComporation.EndDate > item.EndDate) ||
                        (itemComporation.StartDate >= item.StartDate && itemComporation.EndDate <= item.EndDate))
                    {
                        sum |= result;
                    }
                }
            }
            return sum;
        }

        /// <summary>
        /// Adds the hour.
        /// </summary>
        /// <param name="item">The item.</param>
        [ExceptionCallHandler]
        public void AddHour(CalendarHourInfo item)
        {
            // Same silent skip as UpdateHour: an overlapping span is simply not added.
            if (!this.ExistsOverlap(item))
            {
                this.moduleHour.Add(item);
            }
        }

        /// <summary>
        /// Lists the hours.
        /// </summary>
        /// <param name="calendarId">The calendar identifier.</param>
        /// <returns></returns>
        [ExceptionCallHandler]
        public List<CalendarHourInfo> ListHours(int calendarId)
        {
            return this.ListHoursInternal(calendarId);
        }

        /// <summary>
        /// Lists the hours internal.
        /// </summary>
        /// <param name="calendarId">The calendar identifier.</param>
        /// <returns></returns>
        public List<CalendarHourInfo> ListHoursInternal(int calendarId)
        {
            return this.moduleHour.ListbyCalendar(calendarId);
        }

        /// <summary>
        /// Lists the dates.
        /// </summary>
        /// <param name="calendarId">The calendar identifier.</param>
        /// <returns></returns>
        [ExceptionCallHandler]
        public List<DateTime> ListDates(int calendarId)
        {
            // Only the stored Date values are returned; row ids are dropped.
            return ListDatesInternal(calendarId).Select(x => x.Date).ToList();
        }

        /// <summary>
        /// Lists the dates internal.
        /// </summary>
        /// <param name="calendarId">The calendar identifier.</param>
        /// <returns></returns>
        public List<CalendarDayInfo> ListDatesInternal(int calendarId)
        {
            return this.moduleDay.ListbyCalendar(calendarId);
        }

        /// <summary>
        /// Deletes the date.
        /// </summary>
        /// <param name="id">The identifier.</param>
        [ExceptionCallHandler]
        public void DeleteDate(int id)
        {
            this.moduleDay.Delete(id);
        }

        /// <summary>
        /// Updates the dates.
        /// </summary>
        /// <param name="calendarId">The calendar identifier.</param>
        /// <param name="dates">The dates.</param>
        [ExceptionCallHandler]
        public void UpdateDates(int calendarId, List<DateTime> dates)
        {
            // Brings the stored days in line with dates. Missing ones are added and stored ones
            // not in the list are deleted. Matching is exact DateTime equality, time part
            // included.
            var lastDates = this.moduleDay.ListbyCalendar(calendarId);
            CalendarDayInfo item = null;
            foreach (var date in dates)
            {
                // lastDates is not refreshed inside this loop, so a date repeated in dates is
                // added once per occurrence.
                if (!lastDates.Exists(x => x.Date == date))
                {
                    item = new CalendarDayInfo() { CalendarId = calendarId, Date = date };
                    this.moduleDay.Add(item);
                }
            }

            foreach (var date in lastDates)
            {
                if (!dates.Exists(x => x == date.Date))
                {
                    this.moduleDay.Delete(date);
                }
            }
        }

        /// <summary>
        /// Permite buscar Calendars
        /// </summary>
        /// <param name="filter">Filtro de la busqueda</param>
        /// <returns>Returns a list of Calendars</returns>
        [ExceptionCallHandler]
        public List<CalendarInfo> Search(string filter)
        {
            return this.moduleCalendar.Search(filter);
        }

        /// <summary>
        /// Permite calcular la fecha final teniendo en cuenta días y horas laborales
        /// </summary>
        /// <param name="calendarId">The calendar identifier.</param>
        /// <param name="time">The time.</param>
        /// <param name="startDate">The start date.</param>
        /// <returns></returns>
        [ExceptionCallHandler]
        public DateTime FinalDate(int calendarId, TimeSpan time, DateTime startDate)
        {
            return this.FinalDateInternal(calendarId, time, startDate);
        }

        /// <summary>
        /// Permite calcular la fecha final teniendo en cuenta días y horas laborales
        /// </summary>
        /// <param name="calendarId">The calendar identifier.</param>
        /// <param name="time">The time.</param>
        /// <param name="startDate">The start date.</param>
        /// <returns></returns>
        [ExceptionCallHandler]
        public DateTime FinalDateInternal(int calendarId, TimeSpan time, DateTime startDate)
        {
            // startDate is returned unchanged when the spans inside the window run out before time
            // is used up.
            DateTime result = startDate;
            TimeSpan timeSpan = time;
            TimeSpan span;

            // The search window is 168 hours for each hour of work, with fractional hours
            // truncated. For example, 8 hours of work gives 1344 hours, which is 56 days; 0.5
            // hours gives 84 hours.
            TimeSpan span2 = new TimeSpan((int)(time.TotalHours * 7 * 24), 0, 0);
            DateTime finalDate = startDate + span2;
            List<CalendarHourInfo> hoursByPeriod = this.moduleHour.ListbyCalendar(calendarId);
            List<CalendarDayInfo> datesByPeriod = this.moduleDay.ListbyCalendar(calendarId, startDate, finalDate);
            List<CalendarSpanInfo> hours = GetHours(hoursByPeriod, datesByPeriod, startDate, finalDate);
            // Spans are consumed in list order, which runs week by week and, within a week, by
            // template start.
            foreach (CalendarSpanInfo hour in hours)
            {
                span = hour.EndDate - hour.StartDate;
                // A span no longer than the time left is used up whole. For example, with spans
                // 08-12 and 13-17 and 6 hours of work, the first span leaves 2 hours and the
                // result is 15:00. When the time runs out exactly at a span's end, the result
                // becomes the start of the next span. A time of zero gives the start of the first
                // span.
                if (span <= timeSpan)
                {
                    timeSpan -= span;
                }
                else
                {
                    result = hour.StartDate + timeSpan;
                    break;
                }
            }


            return result;
        }

        /// <summary>
        /// Permite retornar el tiempo total de horas de trabajo dado un periodo
        /// </summary>
        /// <param name="calendarId">The calendar identifier.</param>
        /// <param name="startDate">The start date.</param>
        /// <param name="finalDate">The final date.</param>
        /// <returns></returns>
        [ExceptionCallHandler]
        public TimeSpan TotalTime(int calendarId, DateTime startDate, DateTime finalDate)
        {
            List<CalendarHourInfo> hoursByPeriod = this.moduleHour.ListbyCalendar(calendarId);
            List<CalendarDayInfo> datesByPeriod = this.moduleDay.ListbyCalendar(calendarId, startDate, finalDate);

            return TotalTime(hoursByPeriod, datesByPeriod, startDate, finalDate);
        }

        /// <summary>
        /// Totals the time.
        /// </summary>
        /// <param name="hours">The hours by period.</param>
        /// <param name="dates">The dates by period.</param>
        /// <param name="startDate">The start date.</param>
        /// <param name="finalDate">The final date.</param>
        /// <returns></returns>
        public TimeSpan TotalTime(List<CalendarHourInfo> hours, List<CalendarDayInfo> dates,
            DateTime startDate, DateTime finalDate)
        {
            List<CalendarSpanInfo> spans = GetHours(hours, dates, startDate, finalDate);
            TimeSpan result = new TimeSpan();

            foreach (CalendarSpanInfo hour in spans)
            {
                result += hour.EndDate - hour.StartDate;
            }
            return result;
        }

        /// <summary>
        /// Gets the hours.
        /// </summary>
        /// <param name="hours">The hours.</param>
        /// <param name="dates">The dates.</param>
        /// <param name="startDate">The start date.</param>
        /// <param name="finalDate">The final date.</param>
        /// <returns></returns>
        private List<CalendarSpanInfo> GetHours(List<CalendarHourInfo> hours, List<CalendarDayInfo> dates,
            DateTime startDate, DateTime finalDate)
        {
            List<CalendarSpanInfo> result = new List<CalendarSpanInfo>();
            // Each stored day becomes a 24-hour blocked span starting at its Date value. Those
            // spans are later cut out of the working hours.
            foreach (var date in dates.OrderBy(x => x.Date))
            {
                CalendarSpanInfo nonWorking = new CalendarSpanInfo();
                nonWorking.StartDate = date.Date;
                nonWorking.EndDate = date.Date.AddHours(24);
                result.Add(nonWorking);
            }

            List<CalendarSpanInfo> workingHours = new List<CalendarSpanInfo>();
            // Hours are sorted by StartDate because the other overload takes the first one as the
            // anchor of the weekly template.
            foreach (var hour in hours.OrderBy(x => x.StartDate))
            {
                CalendarSpanInfo day = new CalendarSpanInfo();
                day.StartDate = hour.StartDate;
                day.EndDate = hour.EndDate;
                workingHours.Add(day);
            }

            return GetHours(workingHours, result, startDate, finalDate);
        }

        /// <summary>
        /// Gets the hours.
        /// </summary>
        /// <param name="hours">The hours.</param>
        /// <param name="dates">The dates.</param>
        /// <param name="startDate">The start date.</param>
        /// <param name="finalDate">The final date.</param>
        /// <returns></returns>
        private List<CalendarSpanInfo> GetHours(List<CalendarSpanInfo> hours, List<CalendarSpanInfo> dates,
            DateTime startDate, DateTime finalDate)
        {
            List<CalendarSpanInfo> result = new List<CalendarSpanInfo>();

            // Whole weeks in the range plus one. The loop below runs one more time again, so
            // partial weeks at both ends are covered. For example, a 10-day range gives 2, and the
            // loop runs 3 times.
            int weeks = (finalDate - startDate).Days / 7 + 1;
            DateTime? calendarStartDate = null;
            int weebCount = 0;
            if (hours.Count > 0)
            {
                calendarStartDate = hours[0].StartDate;
            }

            if (calendarStartDate.HasValue)
            {
                // Rounds the distance from the template anchor down to whole weeks, so copies
                // start in the week holding startDate. For example, 10 days gives 7.
                int days = (startDate - calendarStartDate.Value).Days;
                weebCount = days - days % 7;
                // C# % keeps the sign, so a negative distance rounds toward zero. One more week
                // back is taken: -3 days gives 0, then -7.
                if (days < 0)
                {
                    weebCount -= 7;
                }
            }

            for (int i = 0; i <= weeks; i++)
            {
                foreach (var hour in hours)
                {
                    CalendarSpanInfo calendarItem = new CalendarSpanInfo();
                    calendarItem.StartDate = hour.StartDate.AddDays(weebCount);
                    calendarItem.EndDate = hour.EndDate.AddDays(weebCount);

                    // There are four cases: the copy lies fully inside the range, crosses
                    // startDate, crosses finalDate, or covers both. Crossing copies are clipped to
                    // the range. Copies wholly outside, or ending exactly at startDate, are
                    // dropped.
                    if (calendarItem.StartDate < finalDate && calendarItem.EndDate <= finalDate
                        && calendarItem.StartDate >= startDate && calendarItem.EndDate > startDate)
                    {
                        result.Add(calendarItem);
                    }
                    else if (calendarItem.StartDate < finalDate && calendarItem.EndDate <= finalDate
                        && calendarItem.StartDate < startDate && calendarItem.EndDate > startDate)
                    {
                        calendarItem.StartDate = startDate;
                        result.Add(calendarItem);
                    }
                    else if (calendarItem.StartDate < finalDate && calendarItem.EndDate > finalDate
                        && calendarItem.StartDate >= startDate && calendarItem.EndDate > startDate)
                    {
                        calendarItem.EndDate = finalDate;
                        result.Add(calendarItem);
                    }
                    else if (calendarItem.StartDate < finalDate && calendarItem.EndDate > finalDate
                        && calendarItem.StartDate < startDate && calendarItem.EndDate > startDate)
                    {
                        calendarItem.StartDate = startDate;
                        calendarItem.EndDate = finalDate;
                        result.Add(calendarItem);
                    }
                }
                weebCount += 7;
            }

            // Blocked days remove any working span they fully cover and trim spans that cross
            // their start or their end.
            foreach (var date in dates)
            {
                result.RemoveAll(x => date.StartDate <= x.StartDate && date.EndDate >= x.EndDate);
                // Both lookups run before either span is changed, so a span crossing both edges of
                // a blocked day is found by both.
                CalendarSpanInfo month = result.Find(x => date.StartDate >= x.StartDate && date.StartDate <= x.EndDate);
                CalendarSpanInfo month2 = result.Find(x => date.EndDate >= x.StartDate && date.EndDate <= x.EndDate);
                if (month != null)
                {
                    month.EndDate = date.StartDate;
                }
                if (month2 != null)
                {
                    month2.StartDate = date.EndDate;
                }
            }

            return result;
        }

        /// <summary>
        /// Gets calendar by user
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="projectId"></param>
        /// <returns></returns>
        public CalendarInfo GetbyUser(int userId, int projectId)
        {
            return this.moduleCalendar.GetbyUser(userId, projectId);
        }

        /// <summary>
        /// Gets calendar by group
        /// </summary>
        /// <param name="groupId"></param>
        /// <param name="projectId"></param>
        /// <returns></returns>
        public CalendarInfo GetbyGroup(int groupId, int projectId)
        {
            return this.moduleCalendar.GetbyGroup(groupId, projectId);
        }

        #endregion

    }
}
