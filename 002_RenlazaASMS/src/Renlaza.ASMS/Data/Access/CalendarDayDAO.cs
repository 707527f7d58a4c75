using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Exceptions;
using System;
using System.Collections.Generic;
using System.Linq;



namespace Renlaza.ASMS.Data.Access
{
    public class CalendarDayDAO : BaseDAO<CalendarDayInfo, BaseContext>
    {
        public CalendarDayDAO(BaseContext context)
            : base(context) { }


        public void Delete(int id)
        {
            // Builds a stub that carries only the key. Every other field keeps its default, so the
            // base Delete must not depend on them.
            Delete(new CalendarDayInfo { Id=id });
        }


        /// <summary>
        ///     Elimina una lista de un calendario específico a través del identificador provisto
        /// </summary>
        /// <param name="calendarId">Identificador del calendario</param>
        [ExceptionCallHandler()]
        public void DeletebyCalendar(int calendarId)
        {
            // RemoveRange enumerates the query, which loads every matching day into the context
            // before removal. With no match, SaveChanges runs and writes nothing.
            context.CalendarDays.RemoveRange(context.CalendarDays.Where(x => x.CalendarId == calendarId));
            context.SaveChanges();
        }

        /// <summary>
        ///     Lista las fechas del calendario de un calendario a través de su identificador
        /// </summary>
        /// <param name="calendarId">Id del calendario</param>
        public List<CalendarDayInfo> ListbyCalendar(int calendarId)
        {
            return List(x => x.CalendarId == calendarId);
        }


        /// <summary>
        ///     Lista de las fechas del calendario de un calendario a través de su identificador y entre una fecha inicial y una final
        /// </summary>
        /// <param name="calendarId">Id del calendario</param>
        /// <param name="startDate">Fecha de inicio del rango</param>
        /// <param name="finalDate">Fecha de fin del rango</param>
        public List<CalendarDayInfo> ListbyCalendar(int calendarId, DateTime startDate, DateTime finalDate)
        {
            // Both bounds are cut to midnight and are inclusive. A finalDate at 18:00 becomes
            // 00:00 of that day, so a stored Date carrying a time later that day does not match.
            return List(x => x.CalendarId == calendarId && x.Date >= startDate.Date && x.Date <= finalDate.Date);
        }

        /// <summary>
        ///     Lista de las fechas del calendario de un calendario a través de su identificador y entre una fecha inicial
        /// </summary>
        /// <param name="calendarId">Id del calendario</param>
        /// <param name="startDate">Fecha de inicio del rango</param>
   
        public List<CalendarDayInfo> ListbyCalendar(int calendarId, DateTime startDate)
        {
            // There is no upper bound, so every day from startDate's midnight onward is returned.
            return List(x => x.CalendarId == calendarId && x.Date >= startDate.Date);
        }
    }
}
