namespace Renlaza.Common.Entities
{
    /// <summary>
    /// Programacion de una tarea
    /// </summary>
    public class ScheduleInfo
    {
        /// <summary>
        /// Nombre del parametro con el que el servicio de tareas entrega a la tarea el identificador de la programacion
        /// </summary>
        public const string PARAMETER_SCHEDULE_ID = "scheduleId";

        /// <summary>
        /// Identificador
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Nombre
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Descripcion
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Identificador de la tarea programada
        /// </summary>
        public int TaskId { get; set; }

        /// <summary>
        /// Aplicacion de la tarea
        /// </summary>
        public ApplicationCode ApplicationId { get; set; }
    }
}
