using Renlaza.Common.Entities;

namespace Renlaza.Common.Interfaces
{
    /// <summary>
    /// Programaciones de tareas del servicio de tareas
    /// </summary>
    public interface ISchedule
    {
        /// <summary>
        /// Obtiene una programacion.
        /// </summary>
        /// <param name="id">Identificador</param>
        /// <returns>Programacion</returns>
        ScheduleInfo Get(int id);

        /// <summary>
        /// Crea una programacion.
        /// </summary>
        /// <param name="item">Programacion</param>
        /// <returns>Programacion creada (con su identificador)</returns>
        ScheduleInfo Create(ScheduleInfo item);

        /// <summary>
        /// Actualiza una programacion.
        /// </summary>
        /// <param name="item">Programacion</param>
        /// <returns>Programacion actualizada</returns>
        ScheduleInfo Update(ScheduleInfo item);

        /// <summary>
        /// Elimina una programacion.
        /// </summary>
        /// <param name="id">Identificador</param>
        void Delete(int id);
    }
}
