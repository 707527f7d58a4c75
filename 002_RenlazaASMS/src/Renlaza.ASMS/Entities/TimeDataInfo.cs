using System;

namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// Datos de un tiempo acordado de un item (base de los datos de tiempos abiertos, cerrados y todos).
    /// </summary>
    [Serializable]
    public class TimeDataInfo
    {
        /// <summary>
        /// Identificador del item
        /// </summary>
        public int ItemId { get; set; }

        /// <summary>
        /// Identificador del tiempo acordado
        /// </summary>
        public int TimeId { get; set; }

        /// <summary>
        /// Nombre del tiempo acordado
        /// </summary>
        public string TimeName { get; set; }

        /// <summary>
        /// Tipo del item
        /// </summary>
        public RenlazaType? Type { get; set; }

        /// <summary>
        /// Tiempo estimado
        /// </summary>
        public double? EstimatedTime { get; set; }

        /// <summary>
        /// Fecha estimada de cumplimiento
        /// </summary>
        public DateTime? EstimatedDate { get; set; }

        /// <summary>
        /// Tiempo final
        /// </summary>
        public double? EndTime { get; set; }

        /// <summary>
        /// Fecha de terminación
        /// </summary>
        public DateTime? EndDate { get; set; }

        /// <summary>
        /// Fecha de inicio
        /// </summary>
        public DateTime? StartDate { get; set; }

        /// <summary>
        /// Fecha de la última toma del tiempo
        /// </summary>
        public DateTime? LastShot { get; set; }

        /// <summary>
        /// Tiempo transcurrido
        /// </summary>
        public double? Time { get; set; }

        /// <summary>
        /// Progreso del tiempo
        /// </summary>
        public double? Progress { get; set; }

        /// <summary>
        /// Tipo de estado del tiempo
        /// </summary>
        public int? StatusType { get; set; }

        /// <summary>
        /// Calendario con el que se mide el tiempo
        /// </summary>
        public int? CalendarId { get; set; }

        /// <summary>
        /// Indica si se cumplió el tiempo
        /// </summary>
        public bool? Complies { get; set; }

        /// <summary>
        /// Tipo de acuerdo del tiempo
        /// </summary>
        public RenlazaType? ContractType { get; set; }

        /// <summary>
        /// Estado en que inicia el tiempo
        /// </summary>
        public int? StartStatusId { get; set; }

        /// <summary>
        /// Estado en que termina el tiempo
        /// </summary>
        public int? EndStatusId { get; set; }
    }
}
