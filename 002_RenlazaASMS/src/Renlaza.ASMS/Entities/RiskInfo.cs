using System;

namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// Riesgo Entidad <see cref="RiskInfo">riesgo info</see>
    /// </summary>
    [Serializable]
    public class RiskInfo
    {
        /// <summary>
        /// initialice a new instance of the <see cref="RiskInfo"/> class.
        /// </summary>
        public RiskInfo()
        {
        }

        /// <summary>
        /// Gets or sets the id
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Gets or sets name
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the lowrange
        /// </summary>
        public int? LowRange { get; set; }

        /// <summary>
        /// Gets or sets the highRange
        /// </summary>
        public int? HighRange { get; set; }

        /// <summary>
        /// Gets or sets the modelId
        /// </summary>
        public int? ModelId { get; set; }

        /// <summary>
        /// Gets or sets the modelName
        /// </summary>
        public string ModelName { get; set; }

        /// <summary>
        /// Gets or sets the statusId
        /// </summary>
        public int? StatusId { get; set; }

        /// <summary>
        /// Gets or sets the statusName
        /// </summary>
        public string StatusName { get; set; }

        /// <summary>
        /// Gets or sets the colorString
        /// </summary>
        public string StringStatusColor
        {
            // This value is not stored. It is derived from StatusColor through StatusInfo on each
            // read, so the two never hold separate values.
            get => StatusInfo.ColortoString(StatusColor);
            // Writing the string replaces StatusColor with whatever StatusInfo.StringtoColor
            // returns for it.
            set => StatusColor = StatusInfo.StringtoColor(value);
        }

        /// <summary>
        /// Gets or sets the color
        /// </summary>
        public System.Drawing.Color StatusColor { get; set; }

        /// <summary>
        /// Gets or sets is active
        /// </summary>
        public bool IsActive { get; set; }

        /// <summary>
        /// Gets or sets the description
        /// </summary>
        public string Description { get; set; }
    }
}
