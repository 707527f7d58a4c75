namespace Renlaza.CMDB.Entities
{
    /// <summary>
    /// Class ComponentHistoryInfo.
    /// </summary>
    public class ComponentHistoryInfo : ComponentInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ComponentHistoryInfo"/> class.
        /// </summary>
        public ComponentHistoryInfo()
            : base()
        {

        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ComponentHistoryInfo"/> class.
        /// </summary>
        /// <param name="item">The item.</param>
        public ComponentHistoryInfo(ComponentInfo item)
            : base()
        {
            // Unlike the CI and user history types, BaseLineId here is nullable, so a component
            // history row may carry no baseline at all.
            ASMS.Entities.Generic.CopyValues<ComponentHistoryInfo, ComponentInfo>(item, this);
        }

        /// <summary>
        /// Gets or sets the base line id.
        /// </summary>
        /// <value>The base line id.</value>
        public int? BaseLineId { get; set; }
    }
}
