namespace Renlaza.QUAMELIO.Entities
{
    using Renlaza.Common.Entities;
    using System;

    /// <summary>
    /// Métrica
    /// </summary>
    public class MetricInfo
    {
        /// <summary>
        /// Constructor de la clase <see cref="MetricInfo"/>
        /// </summary>
        public MetricInfo()
        {
        }

        /// <summary>
        /// Id de la métrica
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Nombre
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Descripción
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Tipo de límite de la métrica
        /// </summary>
        public int? LimitType { get; set; }

        /// <summary>
        /// Id de opción de ejecución planificada
        /// </summary>
        public int? ScheduleId { get; set; }

        /// <summary>
        /// Opción de ejecución planificada
        /// </summary>
        public ScheduleInfo Schedule { get; set; }

        /// <summary>
        /// Última fecha de los datos calculados de la métrica
        /// </summary>
        public DateTime? LastDate { get; set; }
    }
}
