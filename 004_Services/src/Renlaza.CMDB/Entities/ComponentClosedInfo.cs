namespace Renlaza.CMDB.Entities
{
    /// <summary>
    /// Class ComponentClosedInfo.
    /// </summary>
    public class ComponentClosedInfo : ComponentInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ComponentClosedInfo"/> class.
        /// </summary>
        public ComponentClosedInfo()
            : base()
        {

        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ComponentClosedInfo"/> class.
        /// </summary>
        /// <param name="item">The item.</param>
        public ComponentClosedInfo(ComponentInfo item)
            : base()
        {
            // The ComponentInfo constructor runs first. It sets nothing, so the new instance
            // starts with null strings and zero ids.
            ASMS.Entities.Generic.CopyValues<ComponentClosedInfo, ComponentInfo>(item, this);
        }
    }
}
