/*
 * Reads and writes calendar records through a generic base DAO over the shared Entity Framework
 * context. Updates never overwrite LastShot, and every list comes back sorted by Name. Other
 * queries pick calendars by free text, by whether they are available on a date, or through a
 * user's or group's assignment in a project.
 */
using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Exceptions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Renlaza.ASMS.Data.Access
{
    public class CalendarDAO : BaseDAO<CalendarInfo, BaseContext>
    {
        public CalendarDAO(BaseContext context)
            : base(context)
        {

        }

        [ExceptionCallHandler]
        public override void Update(CalendarInfo record)
        {
            context.Entry<CalendarInfo>(record).State = System.Data.Entity.EntityState.Modified;
            // Marking the whole entity Modified would write every column. Clearing this flag
            // afterwards leaves the stored LastShot untouched, so the order of these two steps
            // matters.
            context.Entry<CalendarInfo>(record).Property(x => x.LastShot).IsModified = false;
            context.SaveChanges();

        }

        public override List<CalendarInfo> List(System.Linq.Expressions.Expression<Func<CalendarInfo, bool>> filter = null)
        {
            return base.List(filter).OrderBy(x => x.Name).ToList();
        }
        /// <summary>
        /// Listado de los calendarios que se encuntran activos
        /// </summary>
        public List<CalendarInfo> ListActive(DateTime date)
        {
            var endDate = date.AddDays(-1);
            var dateDB = Generic.DatefromPresentWeek(date);
            // A calendar is kept when no CalendarDays entry falls between 24 hours before date and
            // date, and some CalendarHours range contains dateDB. For date 10 March 08:00, a day
            // entry at 9 March 12:00 excludes the calendar.
            return base.List(x => !(from y in context.CalendarDays where y.Date <= date && y.Date >= endDate select y.CalendarId).Contains(x.Id.Value) && (from y in context.CalendarHours where dateDB >= y.StartDateDB && dateDB <= y.EndDateDB select y.CalendarId).Contains(x.Id.Value));
        }

        private System.Linq.Expressions.Expression<Func<CalendarInfo, bool>> WhereClause(string text)
        {
            // Uppercasing both sides makes the match case-insensitive. A null text throws here.
            text = text.Trim().ToUpper();
            return x => x.Name.ToUpper().Contains(text) || x.Description.ToUpper().Contains(text);
        }

        /// <summary>
        /// Obtiene las colecciones que coinciden con el texto especificado
        /// </summary>
        public List<CalendarInfo> Search(string filter)
        {
            return List(WhereClause(filter));
        }

        public void Delete(int id)
        {
            // Only Id is set, since that is all the delete needs.
            Delete(new CalendarInfo() { Id = id });
        }

        /// <summary>
        /// Obtiene la informacion de un calendario asociado a un usuario especifico
        /// </summary>
        public CalendarInfo GetbyUser(int userId, int projectId)
        {
            // Returns null when no Specialist assignment matches. If several match, the result has
            // no defined order.
            return (from x in context.Calendars
                    where (from y in context.ProjectUsers
                           where y.UserId == userId && y.ProjectId == projectId && y.Type == RenlazaType.Specialist
                           select y.CalendarId).Contains(x.Id)
                    select x).FirstOrDefault();
        }

        public CalendarInfo GetbyGroup(int groupId, int projectId)
        {
            return (from x in context.Calendars
                    where (from y in context.ProjectGroups
                           where y.GroupId == groupId && y.ProjectId == projectId && y.Type == RenlazaType.Group
                           select y.CalendarId).Contains(x.Id)
                    select x).FirstOrDefault();
        }
    }
}
