using System;
using System.ComponentModel.DataAnnotations;

namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// defines the cost class.
    /// </summary>
    [Serializable]
    public class CostInfo
    {
        /// <summary>
        /// the identifier.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// the costCenterId.
        /// </summary>
        public int? CostCenterId { get; set; }

        /// <summary>
        /// the name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// the description.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// the date.
        /// </summary>
        public DateTime? Date { get; set; }

        /// <summary>
        /// the value.
        /// </summary>
        public decimal? Value { get; set; }

        /// <summary>
        /// the original value.
        /// </summary>
        public decimal? OriginalValue { get; set; }

        /// <summary>
        /// the parent id.
        /// </summary>
        public int? ParentId { get; set; }

        /// <summary>
        /// the item id.
        /// </summary>
        public int? ItemId { get; set; }

        /// <summary>
        /// the type.
        /// </summary>
        public CostType Type { get; set; }

        /// <summary>
        /// the CostCenterCode.
        /// </summary>
        public string CostCenterCode { get; set; }
    }
}
