namespace Renlaza.QUAMELIO.Entities
{
    using System;

    /// <summary>
    /// Informacion de SLA
    /// </summary>
    [Serializable]
    public class SlaMetricInfo
    {
        /// <summary>
        /// Id del sla
        /// </summary>   
        public int SlaId { get; set; }

        /// <summary>
        /// Id del sla nombre
        /// </summary>  
        public string SlaName { get; set; }

        /// <summary>
        /// Id de la metrica de sla
        /// </summary> 
        public int MetricId { get; set; }

        /// <summary>
        /// Nombre de la metrica
        /// </summary> 
        public string MetricName { get; set; }

        /// <summary>
        /// Limite de la metrica
        /// </summary> 
        public decimal? Limit { get; set; }

        /// <summary>
        /// Limite del tipo de la metrica
        /// </summary> 
        public int? LimitType { get; set; }

        /// <summary>
        /// fecha de la metrica
        /// </summary> 
        public DateTime? LastDate { get; set; }
    }
}
