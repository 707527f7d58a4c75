using System;

namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// Entidad que almacena los datos que hacen referencia a la relación de un item con un centro de costo
    /// </summary>
    [Serializable]
    public class CostCenterItemInfo
    {
        /// <summary>
        /// Constructor de la entidad.
        /// </summary>
        public CostCenterItemInfo()
        { }

        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        /// <value>The id.</value>
        public int? Id { get; set; }

        /// <summary>
        /// Gets or sets the cost center id.
        /// </summary>
        /// <value>The cost center id.</value>
        public int? CostCenterId { get; set; }

        /// <summary>
        /// Gets or sets the name of the cost center.
        /// </summary>
        /// <value>The name of the cost center.</value>
        public string CostCenterName { get; set; }

        /// <summary>
        /// Gets or sets the cost center code.
        /// </summary>
        /// <value>The cost center code.</value>
        public string CostCenterCode { get; set; }

        /// <summary>
        /// Gets or sets the type of the item.
        /// </summary>
        /// <value>The type of the item.</value>
        public RenlazaType? ItemType { get; set; }

        /// <summary>
        /// Gets or sets the item id.
        /// </summary>
        /// <value>The item id.</value>
        public int? ItemId { get; set; }

        /// <summary>
        /// Gets or sets the percentage.
        /// </summary>
        /// <value>The percentage.</value>
        public decimal? Percentage { get; set; }
    }
}
