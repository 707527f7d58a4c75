namespace Renlaza.QUAMELIO.Entities
{
    /// <summary>
    /// Clase para la relacion de los SLAS
    /// </summary>
    public class SlaRelationInfo
    {
        /// <summary>
        /// Id del sla
        /// </summary>   
        public int? SlaId { get; set; }

        /// <summary>
        /// nombre del sla
        /// </summary>   
        public string SlaName { get; set; }

        /// <summary>
        /// Id del servicio
        /// </summary>   
        public int ServiceId { get; set; }

        /// <summary>
        /// Nombre del servicio
        /// </summary>   
        public string ServiceName { get; set; }

        /// <summary>
        /// Id del item
        /// </summary>   
        public int ItemId { get; set; }

        /// <summary>
        /// Nombre del item
        /// </summary>   
        public string ItemName { get; set; }
    }
}
