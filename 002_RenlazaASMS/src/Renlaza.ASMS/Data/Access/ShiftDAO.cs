using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Entities;
using System.Collections.Generic;
using System.Linq;

namespace Renlaza.ASMS.Data.Access
{
    ///<summary>
    /// Base de datos de Turnos
    ///</summary>
    public class ShiftDAO : BaseDAO<ShiftInfo, BaseContext>
    {
        /// <summary>
        /// Constructor de la clase
        /// </summary>
        ///<param name="context">Contexto de la base de datos</param>
        public ShiftDAO(BaseContext context) : base(context) { }

        /// <summary>
        /// Elimina la entidad a partir de su identificador
        /// </summary>
        ///<param name="id">Identificador de la entidad</param>
        public void Delete(int id)
        {
            Delete(new ShiftInfo { Id = id });
        }

        ///<summary>
        /// Lista los turnos a partir de un identificador del grupo
        ///</summary>
        ///<param name="groupId">Identificador del grupo</param>
        ///<returns>Lista de turnos</returns>
        public List<ShiftInfo> ListbyGroup(int groupId)
        {
            // Goes through the overridden List, so results carry CalendarName, are sorted by
            // StartDate and omit shifts without a matching calendar.
            return List(x => x.GroupId == groupId);
        }

        ///<summary>
        /// Lista los turnos a partir de um identificador de usuario
        ///</summary>
        ///<param name="userId">Identificador del usuario</param>
        ///<returns>Lista de turnos</returns>
        public List<ShiftInfo> ListbyUser(int userId)
        {
            return List(x => x.UserId == userId);
        }

        /// <summary>
        /// Lista los turnos
        /// </summary>
        /// <param name="filter">Filtros</param>
        /// <returns>Lista de turnos</returns>
        public override List<ShiftInfo> List(System.Linq.Expressions.Expression<System.Func<ShiftInfo, bool>> filter = null)
        {
            // A null filter becomes always-true, so every shift is listed.
            if (filter == null) filter = (x) => true;

            var shifts = context.Shifts.Where(filter);
            var calendars = context.Calendars;

            // Inner join: shifts whose CalendarId has no matching calendar are left out. The
            // projection into ShiftInfo and the sort by StartDate run in memory after ToList.
            var shiftadvanced = shifts
                                .Join(calendars, x => x.CalendarId, y => y.Id, (x, y) => new { x, CalendarName = y.Name })
                                .ToList()
                                .Select(x => new ShiftInfo
                                {
                                    Id = x.x.Id,
                                    UserId = x.x.UserId,
                                    GroupId = x.x.GroupId,
                                    CalendarId = x.x.CalendarId,
                                    StartDate = x.x.StartDate,
                                    EndDate = x.x.EndDate,
                                    CalendarName = x.CalendarName
                                }).OrderBy(x => x.StartDate);

            return shiftadvanced.ToList();
        }

        /// <summary>
        /// Consulta de si existen turnos en el rango de fechas para este usuario
        /// </summary>
        /// <param name="userId">Identificador de usuario</param>
        /// <param name="startdate">Fecha de inicio</param>
        /// <param name="enddate">Fecha de fin</param>
        /// <returns>Indica si el turno existe en la fecha dada</returns>
        public bool ExistsbyUser(int userId, System.DateTime startdate, System.DateTime enddate)
        {

            // Inclusive overlap test: true if a shift contains startdate, contains enddate, or
            // lies wholly inside the range. A shift from 10:00 to 12:00 overlaps a range starting
            // at 12:00, since touching ends count.
            return context.Shifts.Any(x => x.UserId == userId && ((x.EndDate >= startdate && x.StartDate <= startdate) ||
                                                                  (x.EndDate >= enddate && x.StartDate <= enddate) ||
                                                                  (x.StartDate >= startdate && x.EndDate <= enddate)));
        }

        /// <summary>
        /// Consulta de si existen turnos en el rango de fechas para este grupo
        /// </summary>
        /// <param name="groupId">Identificador del grupo</param>
        /// <param name="startdate">Fecha de inicio</param>
        /// <param name="enddate">Fecha de fin</param>
        /// <returns>Indica si el turno existe en la fecha dada</returns>
        public bool ExistsbyGroup(int groupId, System.DateTime startdate, System.DateTime enddate)
        {
            // Same inclusive overlap test as ExistsbyUser, keyed on the group.
            return context.Shifts.Any(x => x.GroupId == groupId && ((x.EndDate >= startdate && x.StartDate <= startdate) ||
                                                                    (x.EndDate >= enddate && x.StartDate <= enddate) ||
                                                                    (x.StartDate >= startdate && x.EndDate <= enddate)));
        }

        ///<summary>
        /// Obtiene el turno activo para un grupo
        ///</summary>
        ///<param name="groupId">Identificador del grupo</param>
        ///<param name="date">Fecha para validación</param>
        ///<returns>Turno activo para el grupo</returns>
        public ShiftInfo GetActivebyGroup(int groupId, System.DateTime date)
        {
            // Both bounds are inclusive. If several shifts contain the date, no order is given, so
            // which one comes back is not fixed. Returns null when none does.
            return context.Shifts.FirstOrDefault(x => x.GroupId == groupId && (x.EndDate >= date && x.StartDate <= date));
        }

        ///<summary>
        /// Obtiene el turno activo para un usuario
        ///</summary>
        ///<param name="userId">Identificador del usuario</param>
        ///<param name="date">Fecha para validación</param>
        ///<returns>Turno activo para el usuario</returns>
        public ShiftInfo GetActivebyUser(int userId, System.DateTime date)
        {
            // Same rule as GetActivebyGroup, keyed on the user.
            return context.Shifts.FirstOrDefault(x => x.UserId == userId && (x.EndDate >= date && x.StartDate <= date));
        }
    }
}
