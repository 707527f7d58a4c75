namespace Renlaza.CMDB.Entities
{
    using System;

    /// <summary>
    ///  Entidad CMDB
    /// </summary>
    [Serializable]
    public class CIHistoryInfo : CIInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CIHistoryInfo"/> class.
        /// </summary>
        public CIHistoryInfo()
            : base()
        {

        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CIHistoryInfo"/> class.
        /// </summary>
        /// <param name="item">The item.</param>
        public CIHistoryInfo(CIInfo item)
            : base()
        {
            // base() runs CIInfo's constructor first, so the empty strings and a new Fields list
            // exist before this call. BaseLineId is declared here, not on CIInfo, so assign it
            // after construction.
            ASMS.Entities.Generic.CopyValues<CIHistoryInfo, CIInfo>(item, this);
        }

        /// <summary>
        /// Gets or sets the base line id.
        /// </summary>
        /// <value>The base line id.</value>
        public int BaseLineId { get; set; }
    }
}
