namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// defines the <see cref="ServiceGroupClosedInfo" /> class.
    /// </summary>
    public class ServiceGroupClosedInfo : ServiceGroupInfo
    {
        /// <summary>
        /// initialice a new instance of the <see cref="ServiceGroupClosedInfo"/> class.
        /// </summary>
        public ServiceGroupClosedInfo()
        {
        }

        /// <summary>
        /// initialice a new instance of the <see cref="ServiceGroupClosedInfo"/> class.
        /// </summary>
        public ServiceGroupClosedInfo(ServiceGroupInfo item)
        {
            // Closed form that declares no members. The base constructor runs first, then
            // CopyValues with item, so its writes replace base defaults.
            item.CopyValues(this);
        }
    }

    /// <summary>
    /// defines the <see cref="ServiceGroupOpenedInfo" /> class.
    /// </summary>
    public class ServiceGroupOpenedInfo : ServiceGroupInfo
    {
        /// <summary>
        /// initialice a new instance of the <see cref="ServiceGroupOpenedInfo"/> class.
        /// </summary>
        public ServiceGroupOpenedInfo()
        {
        }

        /// <summary>
        /// initialice a new instance of the <see cref="ServiceGroupOpenedInfo"/> class.
        /// </summary>
        public ServiceGroupOpenedInfo(ServiceGroupInfo item)
        {
            // Open counterpart of ServiceGroupClosedInfo. It is filled the same way and differs
            // only by runtime type.
            item.CopyValues(this);
        }
    }
}
