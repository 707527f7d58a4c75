using System;

namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// defines the <see cref="ApprovalClosedDataInfo" /> class.
    /// </summary>
    public class ApprovalClosedDataInfo : ApprovalDataInfo
    {
        /// <summary>
        /// initialice a new instance of the <see cref="ApprovalClosedDataInfo"/> class.
        /// </summary>
        public ApprovalClosedDataInfo()
        {
        }

        /// <summary>
        /// initialice a new instance of the <see cref="ApprovalClosedDataInfo"/> class.
        /// </summary>
        public ApprovalClosedDataInfo(ApprovalDataInfo item)
        {
            // Filled through CopyValues on item. This class declares no members of its own, so
            // only its runtime type sets it apart from ApprovalDataInfo.
            item.CopyValues(this);
        }
    }

    /// <summary>
    /// defines the <see cref="ApprovalClosedDetailInfo" /> class.
    /// </summary>
    [Serializable]
    public class ApprovalClosedDetailInfo : ApprovalDetailInfo
    {

        /// <summary>
        /// initialice a new instance of the <see cref="ApprovalClosedDetailInfo"/> class.
        /// </summary>
        public ApprovalClosedDetailInfo()
        {
        }

        /// <summary>
        /// initialice a new instance of the <see cref="ApprovalClosedDetailInfo"/> class.
        /// </summary>
        public ApprovalClosedDetailInfo(ApprovalDetailInfo item)
        {
            // The base constructor has already run, so anything CopyValues writes here replaces
            // the defaults set there. The class adds no members.
            item.CopyValues(this);
        }
    }

    /// <summary>
    /// defines the <see cref="ApprovalOpenedDataInfo" /> class.
    /// </summary>
    public class ApprovalOpenedDataInfo : ApprovalDataInfo
    {
        /// <summary>
        /// initialice a new instance of the <see cref="ApprovalOpenedDataInfo"/> class.
        /// </summary>
        public ApprovalOpenedDataInfo()
        {
        }

        /// <summary>
        /// initialice a new instance of the <see cref="ApprovalOpenedDataInfo"/> class.
        /// </summary>
        public ApprovalOpenedDataInfo(ApprovalDataInfo item)
        {
            // Open counterpart of ApprovalClosedDataInfo. It has the same members and differs from
            // the closed form only by type.
            item.CopyValues(this);
        }
    }

    /// <summary>
    /// defines the <see cref="ApprovalOpenedDetailInfo" /> class.
    /// </summary>
    [Serializable]
    public class ApprovalOpenedDetailInfo : ApprovalDetailInfo
    {
        /// <summary>
        /// initialice a new instance of the <see cref="ApprovalOpenedDetailInfo"/> class.
        /// </summary>
        public ApprovalOpenedDetailInfo()
        {
        }

        /// <summary>
        /// initialice a new instance of the <see cref="ApprovalOpenedDetailInfo"/> class.
        /// </summary>
        public ApprovalOpenedDetailInfo(ApprovalDetailInfo item)
        {
            // Open counterpart of the closed detail type. The body adds nothing beyond what
            // CopyValues brings over from item.
            item.CopyValues(this);
        }
    }
}
