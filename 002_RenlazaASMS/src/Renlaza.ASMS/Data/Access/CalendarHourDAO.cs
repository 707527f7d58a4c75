using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Exceptions;
using System.Collections.Generic;
using System.Linq;
using Renlaza.Common.Exceptions;

namespace Renlaza.ASMS.Data.Access
{
    /// <summary>
    /// Clase para la administración en el acceso a datos de las horas de los calendarios.
    /// </summary>
    public class CalendarHourDAO : BaseDAO<CalendarHourInfo, BaseContext>
    {
        /// <summary>
        ///     <para>Constructor por defecto.</para>
        /// </summary>
        /// <param name="context">
        ///     <para>Contexto para el acceso a los datos.</para>
        ///     <para>Obligatorio.</para>
        /// </param>
        public CalendarHourDAO(BaseContext context)
            : base(context) { }


        public void Delete(int id)
        {
            // Builds a stub that carries only the key. The Delete override below swaps it for a
            // tracked instance with that Id when one exists.
            Delete(new CalendarHourInfo { Id = id });
        }

        /// <summary>
        /// Elimina un objeto.
        /// </summary>
        /// <param name="item">Objeto a eliminar.</param>
        public override void Delete(CalendarHourInfo item)
        {
            // Local searches only entities the context already tracks, without querying the
            // database. Reusing the tracked instance keeps the context from holding two objects
            // with one key, which Entity Framework rejects.
            var calendarhour = context.CalendarHours.Local.FirstOrDefault(x => x.Id == item.Id);
            if (calendarhour != null)
            {
                base.Delete(calendarhour);
                return;
            }
            // No tracked copy exists, so the item goes to the base as given. It may be a stub
            // holding only Id.
            base.Delete(item);
        }
        [ExceptionCallHandler()]
        public override void Update(CalendarHourInfo item)
        {
            var calendarhour = context.CalendarHours.Local.FirstOrDefault(x => x.Id == item.Id);
            if (calendarhour != null)
            {
                // SetValues copies scalar values from item onto the tracked entity, and only
                // values that differ are written. Navigation properties are not copied.
                context.Entry(calendarhour).CurrentValues.SetValues(item);
            }
            else
            {
                calendarhour = item;
                // Marking item Modified attaches it and flags every property. All columns are
                // written from item, including ones the caller left at default.
                context.Entry(calendarhour).State = System.Data.Entity.EntityState.Modified;
            }


            context.SaveChanges();
        }



        /// <summary>
        ///     Elimina una lista de un calendario específico a través del identificador provisto
        /// </summary>
        /// <param name="calendarId">Identificador del calendario</param>
        [ExceptionCallHandler()]
        public void DeletebyCalendar(int calendarId)
        {
            // The matching hours are loaded, then removed in one SaveChanges. An unknown
            // calendarId removes nothing.
            context.CalendarHours.RemoveRange(context.CalendarHours.Where(x => x.CalendarId == calendarId));
            context.SaveChanges();
        }

        /// <summary>
        ///     Lista las horas de un calendario a través de su identificador
        /// </summary>
        /// <param name="calendarId">Id del calendario</param>
        public List<CalendarHourInfo> ListbyCalendar(int calendarId)
        {
            return List(false, x => x.CalendarId == calendarId);
        }
    }
}
