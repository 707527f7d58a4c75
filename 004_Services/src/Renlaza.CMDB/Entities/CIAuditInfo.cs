namespace Renlaza.CMDB.Entities
{
    using System;

    /// <summary>
    /// Class CIAuditInfo.
    /// </summary>
    [Serializable]
    public class CIAuditInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CIAuditInfo"/> class.
        /// </summary>
        public CIAuditInfo()
        {
        }

        /// <summary>
        /// Gets or sets the ci identifier.
        /// </summary>
        /// <value>The ci identifier.</value>
        public int CIId { get; set; }

        /// <summary>
        /// Gets or sets the audit identifier.
        /// </summary>
        /// <value>The audit identifier.</value>
        public int? AuditId { get; set; }
    }   
}
