using Renlaza.ASMS.Entities;
using System;
using System.Collections.Generic;

namespace Renlaza.ASMS.Interfaces
{
    /// <summary>
    /// Administración de los calendarios laborales (horas y días no laborales).
    /// </summary>
    public interface ICalendar
    {
        /// <summary>
        /// Lista los calendarios.
        /// </summary>
        /// <returns>Lista de calendarios</returns>
        List<CalendarInfo> List();

        /// <summary>
        /// Lista los calendarios activos en una fecha.
        /// </summary>
        /// <param name="date">Fecha</param>
        /// <returns>Lista de calendarios</returns>
        List<CalendarInfo> ListActive(DateTime date);

        /// <summary>
        /// Lista los calendarios sin validar permisos.
        /// </summary>
        /// <returns>Lista de calendarios</returns>
        List<CalendarInfo> ListInternal();

        /// <summary>
        /// Elimina un calendario con sus horas y días.
        /// </summary>
        /// <param name="id">Identificador del calendario</param>
        void Delete(int id);

        /// <summary>
        /// Elimina una franja horaria.
        /// </summary>
        /// <param name="id">Identificador de la franja</param>
        void DeleteHour(int id);

        /// <summary>
        /// Obtiene un calendario.
        /// </summary>
        /// <param name="id">Identificador del calendario</param>
        /// <returns>Calendario</returns>
        CalendarInfo GetObject(int id);

        /// <summary>
        /// Actualiza un calendario.
        /// </summary>
        /// <param name="item">Calendario</param>
        void Update(CalendarInfo item);

        /// <summary>
        /// Actualiza una franja horaria si no se cruza con otra.
        /// </summary>
        /// <param name="item">Franja horaria</param>
        void UpdateHour(CalendarHourInfo item);

        /// <summary>
        /// Agrega un calendario.
        /// </summary>
        /// <param name="item">Calendario</param>
        void Add(CalendarInfo item);

        /// <summary>
        /// Agrega una franja horaria si no se cruza con otra.
        /// </summary>
        /// <param name="item">Franja horaria</param>
        void AddHour(CalendarHourInfo item);

        /// <summary>
        /// Lista las franjas horarias de un calendario.
        /// </summary>
        /// <param name="calendarId">Identificador del calendario</param>
        /// <returns>Lista de franjas horarias</returns>
        List<CalendarHourInfo> ListHours(int calendarId);

        /// <summary>
        /// Lista las franjas horarias de un calendario sin validar permisos.
        /// </summary>
        /// <param name="calendarId">Identificador del calendario</param>
        /// <returns>Lista de franjas horarias</returns>
        List<CalendarHourInfo> ListHoursInternal(int calendarId);

        /// <summary>
        /// Lista las fechas no laborales de un calendario.
        /// </summary>
        /// <param name="calendarId">Identificador del calendario</param>
        /// <returns>Lista de fechas</returns>
        List<DateTime> ListDates(int calendarId);

        /// <summary>
        /// Lista los días no laborales de un calendario sin validar permisos.
        /// </summary>
        /// <param name="calendarId">Identificador del calendario</param>
        /// <returns>Lista de días</returns>
        List<CalendarDayInfo> ListDatesInternal(int calendarId);

        /// <summary>
        /// Elimina un día no laboral.
        /// </summary>
        /// <param name="id">Identificador del día</param>
        void DeleteDate(int id);

        /// <summary>
        /// Reemplaza las fechas no laborales de un calendario.
        /// </summary>
        /// <param name="calendarId">Identificador del calendario</param>
        /// <param name="dates">Fechas no laborales</param>
        void UpdateDates(int calendarId, List<DateTime> dates);

        /// <summary>
        /// Busca calendarios.
        /// </summary>
        /// <param name="filter">Texto a buscar</param>
        /// <returns>Lista de calendarios</returns>
        List<CalendarInfo> Search(string filter);

        /// <summary>
        /// Calcula la fecha final sumando un tiempo laboral a una fecha.
        /// </summary>
        /// <param name="calendarId">Identificador del calendario</param>
        /// <param name="time">Tiempo laboral</param>
        /// <param name="startDate">Fecha inicial</param>
        /// <returns>Fecha final</returns>
        DateTime FinalDate(int calendarId, TimeSpan time, DateTime startDate);

        /// <summary>
        /// Calcula la fecha final sumando un tiempo laboral a una fecha, sin validar permisos.
        /// </summary>
        /// <param name="calendarId">Identificador del calendario</param>
        /// <param name="time">Tiempo laboral</param>
        /// <param name="startDate">Fecha inicial</param>
        /// <returns>Fecha final</returns>
        DateTime FinalDateInternal(int calendarId, TimeSpan time, DateTime startDate);

        /// <summary>
        /// Calcula el tiempo laboral entre dos fechas.
        /// </summary>
        /// <param name="calendarId">Identificador del calendario</param>
        /// <param name="startDate">Fecha inicial</param>
        /// <param name="finalDate">Fecha final</param>
        /// <returns>Tiempo laboral</returns>
        TimeSpan TotalTime(int calendarId, DateTime startDate, DateTime finalDate);

        /// <summary>
        /// Calcula el tiempo laboral entre dos fechas con las horas y días dados.
        /// </summary>
        /// <param name="hours">Franjas horarias</param>
        /// <param name="dates">Días no laborales</param>
        /// <param name="startDate">Fecha inicial</param>
        /// <param name="finalDate">Fecha final</param>
        /// <returns>Tiempo laboral</returns>
        TimeSpan TotalTime(List<CalendarHourInfo> hours, List<CalendarDayInfo> dates, DateTime startDate, DateTime finalDate);

        /// <summary>
        /// Obtiene el calendario de un usuario en un proyecto.
        /// </summary>
        /// <param name="userId">Identificador del usuario</param>
        /// <param name="projectId">Identificador del proyecto</param>
        /// <returns>Calendario</returns>
        CalendarInfo GetbyUser(int userId, int projectId);

        /// <summary>
        /// Obtiene el calendario de un grupo en un proyecto.
        /// </summary>
        /// <param name="groupId">Identificador del grupo</param>
        /// <param name="projectId">Identificador del proyecto</param>
        /// <returns>Calendario</returns>
        CalendarInfo GetbyGroup(int groupId, int projectId);
    }
}
