using Renlaza.ASMS.Entities;
using System;

namespace Renlaza.QUAMELIO.Entities
{
    /// <summary>
    /// Cost model detail information.
    /// </summary>
    [Serializable]
    public class CostModelDetailInfo 
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CostModelDetailInfo"/> class.
        /// </summary>
        public CostModelDetailInfo()
        { 
        }

        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        /// <value>The id.</value>
        public int Id { get; set; }

        /// <summary>
        /// Gets or sets the model id.
        /// </summary>
        /// <value>The model id.</value>
        public int ModelId { get; set; }

        /// <summary>
        /// Gets or sets the type.
        /// </summary>
        /// <value>The type.</value>
        public CostModelDetailType Type { get; set; }

        /// <summary>
        /// Gets or sets the unit.
        /// </summary>
        /// <value>The unit.</value>
        public CostModelDetailUnit Unit { get; set; }

        /// <summary>
        /// Gets or sets the type of the model.
        /// </summary>
        /// <value>The type of the model.</value>
        public CostModelType? ModelType { get; set; }
        /// <summary>
        /// Gets or sets the type of the item.
        /// </summary>
        /// <value>The type of the item.</value>
        public CostModelItemType? ItemType { get; set; }
        /// <summary>
        /// Gets or sets the surcharge id.
        /// </summary>
        /// <value>The surcharge id.</value>
        public int? SurchargeId { get; set; }
        /// <summary>
        /// Gets or sets the name of the surcharge.
        /// </summary>
        /// <value>The name of the surcharge.</value>
        public string SurchargeName { get; set; }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>The value.</value>
        public decimal? Value { get; set; }
    }
}
