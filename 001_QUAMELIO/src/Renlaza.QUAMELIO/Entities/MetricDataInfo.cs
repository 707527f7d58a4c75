using System;

namespace Renlaza.QUAMELIO.Entities
{
    /// <summary>
    /// Representa un dato para la métrica
    /// </summary>
    public class MetricDataInfo
    {
        /// <summary>
        /// Construcutor de la clase <see cref="MetricDataInfo"/>
        /// </summary>
        public MetricDataInfo()
        {
        }

        /// <summary>
        /// Id de la métrica
        /// </summary>
        public int MetricId { get; set; }

        /// <summary>
        /// Id del servicio
        /// </summary>
        public int ServiceId { get; set; }

        /// <summary>
        /// Fecha del dato
        /// </summary>
        public DateTime? Date { get; set; }

        /// <summary>
        /// Valor del dato
        /// </summary>
        public decimal? Value { get; set; }

        /// <summary>
        /// Valor límite para el gauge
        /// </summary>
        public decimal? Limit { get; set; }

        /// <summary>
        /// Tipo de valor límite a comparar del valor de la métrica
        /// </summary>
        public int? LimitType { get; set; }
        
        /// <summary>
        /// Fecha de la metrica
        /// </summary>
        public DateTime? LastDate { get; set; }
    }
}
