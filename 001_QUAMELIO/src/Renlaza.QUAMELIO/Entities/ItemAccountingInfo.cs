using System;

namespace Renlaza.QUAMELIO.Entities
{
    /// <summary>
    /// Contiene informacion de los Costos/Precios/Esfuerzo
    /// </summary>
    public class ItemAccountingInfo
    {
        /// <summary>
        /// Id del registro
        /// </summary>
        public int Id { get; set; }
        
        /// <summary>
        /// Id usuario
        /// </summary>
        public int? UserId { get; set; }

        /// <summary>
        /// Id del elemento
        /// </summary>
        public int? ItemId { get; set; }

        /// <summary>
        /// Esfuerzo del elemento
        /// </summary>
        public double? Effort { get; set; }

        /// <summary>
        /// Costo del elemento
        /// </summary>
        public double? Cost { get; set; }

        /// <summary>
        /// Precio del elemento
        /// </summary>
        public double? Price { get; set; }
        
        /// <summary>
        /// Fecha
        /// </summary>
        public DateTime? Date { get; set; }

        /// <summary>
        /// Recargo para el costo
        /// </summary>
        public double? CostSurcharge { get; set; }

        /// <summary>
        /// Recargo para el precio
        /// </summary>
        public double? PriceSurcharge { get; set; }

        /// <summary>
        /// Recargo en porcentaje para el costo
        /// </summary>
        public double? CostPercentage { get; set; }

        /// <summary>
        /// Recargo en porcentaje para el price
        /// </summary>
        public double? PricePercentage { get; set; }
    }
}
