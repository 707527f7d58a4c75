using Renlaza.ASMS.Entities;
using System;

namespace Renlaza.QUAMELIO.Entities
{
    /// <summary>
    /// Information of the fields on the open service.
    /// </summary>
    [Serializable]
    public class ServiceOpenedInfo : ServiceInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ServiceOpenedInfo"/> class.
        /// </summary>
        public ServiceOpenedInfo()
        { 
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ServiceOpenedInfo"/> class.
        /// </summary>
        /// <param name="item">The item.</param>
        public ServiceOpenedInfo(ServiceInfo item)
        {
            // Passes item and this to Generic.CopyValues. ServiceContractInfo below is internal,
            // so it is visible only inside this assembly even though its constructor and
            // properties are public.
            Generic.CopyValues(item, this);
        }
    }

    /// <summary>
    /// Information of service contract
    /// </summary>
    [Serializable]
    internal class ServiceContractInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ServiceContractInfo"/> class.
        /// </summary>
        public ServiceContractInfo() 
        { 
        }

        /// <summary>
        /// Gets or sets the service id.
        /// </summary>
        /// <value>The service id.</value>
        public int ServiceId { get; set; }

        /// <summary>
        /// Gets or sets the contract id.
        /// </summary>
        /// <value>The contract id.</value>
        public int ContractId { get; set; }
    }
}
