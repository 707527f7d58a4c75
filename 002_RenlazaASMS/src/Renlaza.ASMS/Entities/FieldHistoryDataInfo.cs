using System;

namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// FieldHistoryType
    /// </summary>
    [Serializable]
    public class FieldHistoryDataInfo : FieldDataInfo
    {
        /// <summary>
        /// initialice a new instance of the <see cref="FieldHistoryDataInfo"/> class.
        /// </summary>
        public FieldHistoryDataInfo()
        {
        }

        /// <summary>
        /// initialice a new instance of the <see cref="FieldHistoryDataInfo"/> class.
        /// </summary>
        public FieldHistoryDataInfo(FieldDataInfo item)
        {
            // Runs after the FieldDataInfo constructor. BaseLineId is declared in this class and
            // stays null unless something sets it.
            item.CopyValues(this);
        }

        /// <summary>
        /// Gets or sets the baseline Id.
        /// </summary>
        public int? BaseLineId { get; set; }
    }
}
