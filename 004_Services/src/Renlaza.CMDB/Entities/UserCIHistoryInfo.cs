namespace Renlaza.CMDB.Entities
{
    using Renlaza.ASMS.Entities;

    /// <summary>
    /// Class UserCIHistoryInfo.
    /// </summary>
    public class UserCIHistoryInfo : UserCIInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UserCIHistoryInfo"/> class.
        /// </summary>
        public UserCIHistoryInfo()
            : base()
        {

        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UserCIHistoryInfo"/> class.
        /// </summary>
        /// <param name="item">The item.</param>
        public UserCIHistoryInfo(UserCIInfo item)
            : base()
        {
            // BaseLineId is a non-nullable int, so unlike ComponentHistoryInfo an unassigned
            // baseline reads as 0, not null. Assign it after construction.
            ASMS.Entities.Generic.CopyValues<UserCIHistoryInfo, UserCIInfo>(item, this);
        }

        /// <summary>
        /// Gets or sets the identifier of the baseline.
        /// </summary>
        /// <value>The identifier of the baseline.</value>
        public int BaseLineId { get; set; }
    }
}
