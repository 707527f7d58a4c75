using System;
using Renlaza.Common.Data.Access;
using Renlaza.Common.Entities;
using Renlaza.Common.Interfaces;

namespace Renlaza.Common.Business.Rules
{
    /// <summary>
    /// Programaciones de tareas (tabla AFW_SCHEDULES); las configuraciones que se ejecutan programadas (metricas,
    /// eventos, buzones) guardan el identificador de su programacion.
    /// </summary>
    public class Schedule : ISchedule
    {
        private readonly Lazy<ScheduleDAO> lazyModuleSchedule;

        private ScheduleDAO moduleSchedule => lazyModuleSchedule.Value;

        /// <summary>
        /// Inicializa una nueva instancia de la clase <see cref="Schedule"/>.
        /// </summary>
        /// <param name="_lazyModuleSchedule">Acceso a las programaciones</param>
        public Schedule(Lazy<ScheduleDAO> _lazyModuleSchedule)
        {
            lazyModuleSchedule = _lazyModuleSchedule;
        }

        /// <inheritdoc />
        public ScheduleInfo Get(int id)
        {
            return moduleSchedule.GetObject(id);
        }

        /// <inheritdoc />
        public ScheduleInfo Create(ScheduleInfo item)
        {
            moduleSchedule.Add(item);
            return item;
        }

        /// <inheritdoc />
        public ScheduleInfo Update(ScheduleInfo item)
        {
            moduleSchedule.Update(item);
            return item;
        }

        /// <inheritdoc />
        public void Delete(int id)
        {
            moduleSchedule.Delete(id);
        }
    }
}
