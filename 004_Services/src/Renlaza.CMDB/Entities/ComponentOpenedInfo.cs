namespace Renlaza.CMDB.Entities
{
    /// <summary>
    /// Class ComponentOpenedInfo.
    /// </summary>
    public class ComponentOpenedInfo : ComponentInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ComponentOpenedInfo"/> class.
        /// </summary>
        public ComponentOpenedInfo()
            : base()
        {

        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ComponentOpenedInfo"/> class.
        /// </summary>
        /// <param name="item">The item.</param>
        public ComponentOpenedInfo(ComponentInfo item)
            : base()
        {
            // The ComponentInfo constructor runs first. It sets nothing, so the new instance
            // starts with null strings and zero ids.
            ASMS.Entities.Generic.CopyValues<ComponentOpenedInfo, ComponentInfo>(item, this);
        }
    }
}
