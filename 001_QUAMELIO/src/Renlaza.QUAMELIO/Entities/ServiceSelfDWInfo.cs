using Renlaza.ASMS.Entities;
using System;

namespace Renlaza.QUAMELIO.Entities
{
    /// <summary>
    /// Service auto relationship information (used for warehouse).
    /// </summary>
    [Serializable]
    public class ServiceSelfDWInfo : RelationInfo 
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ServiceSelfDWInfo"/> class.
        /// </summary>
        public ServiceSelfDWInfo()
        { 
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ServiceSelfDWInfo"/> class.
        /// </summary>
        /// <param name="item">The item.</param>
        public ServiceSelfDWInfo(RelationInfo item)
        {
            // Passes item and this to Generic.CopyValues. SourceName, TargetName and UserName are
            // declared on this class and stay null unless that call or later code assigns them.
            Generic.CopyValues(item, this);
        }

        /// <summary>
        /// Gets or sets the name of the source.
        /// </summary>
        /// <value>The name of the source.</value>
        public string SourceName { get; set; }

        /// <summary>
        /// Gets or sets the name of the target.
        /// </summary>
        /// <value>The name of the target.</value>
        public string TargetName { get; set; }

        /// <summary>
        /// Gets or sets the name of the user.
        /// </summary>
        /// <value>The name of the user.</value>
        public string UserName { get; set; }
    }
}
