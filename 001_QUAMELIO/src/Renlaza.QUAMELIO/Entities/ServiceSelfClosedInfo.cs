using Renlaza.ASMS.Entities;
using System;

namespace Renlaza.QUAMELIO.Entities
{
    /// <summary>
    /// The autorelationship of services in closed form.
    /// </summary>
    [Serializable]
    public class ServiceSelfClosedInfo : RelationInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ServiceSelfClosedInfo"/> class.
        /// </summary>
        public ServiceSelfClosedInfo()
        { 
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ServiceSelfClosedInfo"/> class.
        /// </summary>
        /// <param name="item">The item.</param>
        public ServiceSelfClosedInfo(RelationInfo item)
        {
            // This is the closed form of the service self-relation, built only by handing item and
            // this to Generic.CopyValues.
            Generic.CopyValues(item, this);
        }
    }

    /// <summary>
    /// The relationship of services to himself information.
    /// </summary>
    [Serializable]
    public class ServiceSelfOpenedInfo : RelationInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ServiceSelfOpenedInfo"/> class.
        /// </summary>
        public ServiceSelfOpenedInfo()
        { 
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ServiceSelfOpenedInfo"/> class.
        /// </summary>
        /// <param name="item">The item.</param>
        public ServiceSelfOpenedInfo(RelationInfo item)
        { 
        // This is the opened counterpart of ServiceSelfClosedInfo, built the same way. Neither
        // class adds members, so they differ only by type.
        Generic.CopyValues(item, this);
            
        }
    }
}
