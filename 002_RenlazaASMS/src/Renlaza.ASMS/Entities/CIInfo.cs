using System;

namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// defines the <see cref="ServiceCIClosedInfo" /> class.
    /// </summary>
    public class ServiceCIClosedInfo : ServiceCIInfo
    {
        /// <summary>
        /// initialice a new instance of the <see cref="ServiceCIClosedInfo"/> class.
        /// </summary>
        public ServiceCIClosedInfo()
        {
        }

        /// <summary>
        /// initialice a new instance of the <see cref="ServiceCIClosedInfo"/> class.
        /// </summary>
        public ServiceCIClosedInfo(ServiceCIInfo item)
        {
            // Declares no members, so its only data are the base ServiceId and CIId. Both are ints
            // and stay 0 unless CopyValues sets them.
            item.CopyValues(this);
        }
    }

    /// <summary>
    /// defines the <see cref="ServiceCIInfo" /> class.
    /// </summary>
    [Serializable]
    public class ServiceCIInfo
    {
        /// <summary>
        /// Gets or sets the ServiceId.
        /// </summary>
        public int ServiceId { get; set; }

        /// <summary>
        /// Gets or sets the CIId.
        /// </summary>
        public int CIId { get; set; }

        /// <summary>
        /// initialice a new instance of the <see cref="ServiceCIInfo"/> class.
        /// </summary>
        public ServiceCIInfo()
        {
        }
    }

    /// <summary>
    /// defines the <see cref="ServiceCIOpenedInfo" /> class.
    /// </summary>
    public class ServiceCIOpenedInfo : ServiceCIInfo
    {
        /// <summary>
        /// initialice a new instance of the <see cref="ServiceCIOpenedInfo"/> class.
        /// </summary>
        public ServiceCIOpenedInfo()
        {
        }

        /// <summary>
        /// initialice a new instance of the <see cref="ServiceCIOpenedInfo"/> class.
        /// </summary>
        public ServiceCIOpenedInfo(ServiceCIInfo item)
        {
            // Open counterpart of ServiceCIClosedInfo. It holds the same two ids and differs from
            // the closed form only by runtime type.
            item.CopyValues(this);
        }
    }
}
