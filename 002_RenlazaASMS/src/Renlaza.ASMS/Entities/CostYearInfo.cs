using System;

namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// Costo con el valor se cada uno de los meses del ano.
    /// </summary>
    [Serializable]
    public class CostYearInfo
    {
        /// <summary>
        /// Gets or sets the CostCenterId.
        /// </summary>
        public int? CostCenterId { get; set; }

        /// <summary>
        /// Gets or sets the CostCenterName.
        /// </summary>
        public string CostCenterName { get; set; }

        /// <summary>
        /// Gets or sets the CostCenterCode.
        /// </summary>
        public string CostCenterCode { get; set; }

        /// <summary>
        /// Gets or sets the ParentId.
        /// </summary>
        public int? ParentId { get; set; }

        /// <summary>
        /// Gets or sets the JanuaryValue.
        /// </summary>
        public decimal? JanuaryValue { get; set; }

        /// <summary>
        /// Gets or sets the FebruaryValue.
        /// </summary>
        public decimal? FebruaryValue { get; set; }

        /// <summary>
        /// Gets or sets the MarchValue.
        /// </summary>
        public decimal? MarchValue { get; set; }

        /// <summary>
        /// Gets or sets the AprilValue.
        /// </summary>
        public decimal? AprilValue { get; set; }

        /// <summary>
        /// Gets or sets the MayValue.
        /// </summary>
        public decimal? MayValue { get; set; }

        /// <summary>
        /// Gets or sets the JuneValue.
        /// </summary>
        public decimal? JuneValue { get; set; }

        /// <summary>
        /// Gets or sets the JulyValue.
        /// </summary>
        public decimal? JulyValue { get; set; }

        /// <summary>
        /// Gets or sets the AugustValue.
        /// </summary>
        public decimal? AugustValue { get; set; }

        /// <summary>
        /// Gets or sets the SeptemberValue.
        /// </summary>
        public decimal? SeptemberValue { get; set; }

        /// <summary>
        /// Gets or sets the OctoberValue.
        /// </summary>
        public decimal? OctoberValue { get; set; }

        /// <summary>
        /// Gets or sets the NovemberValue.
        /// </summary>
        public decimal? NovemberValue { get; set; }

        /// <summary>
        /// Gets or sets the DecemberValue.
        /// </summary>
        public decimal? DecemberValue { get; set; }
    }
}
