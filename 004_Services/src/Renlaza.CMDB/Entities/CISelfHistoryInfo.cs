namespace Renlaza.CMDB.Entities
{
    using Renlaza.ASMS.Entities;
    using System;

    /// <summary>
    /// Class CISelfHistoryInfo.
    /// </summary>
    [Serializable]
    public class CISelfHistoryInfo : RelationInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CISelfHistoryInfo"/> class.
        /// </summary>
        public CISelfHistoryInfo()
            : base()
        {

        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CISelfHistoryInfo"/> class.
        /// </summary>
        /// <param name="item">The item.</param>
        public CISelfHistoryInfo(RelationInfo item)
            : base()
        {
            // The RelationInfo constructor runs first. BaseLineId is declared on this class, not
            // on the RelationInfo parameter type, so assign it after construction.
            ASMS.Entities.Generic.CopyValues<CISelfHistoryInfo, RelationInfo>(item, this);
        }

        /// <summary>
        /// Gets or sets the base line id.
        /// </summary>
        /// <value>The base line id.</value>
        public int BaseLineId { get; set; }
    }
}
