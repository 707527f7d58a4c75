/*
 * Serializable record of one approval result for an item, holding its status, result and date. The
 * status color is stored as a Color and also exposed as a string through StatusInfo conversions.
 */
using System;

namespace Renlaza.ASMS.Entities
{
    [Serializable]
    public class ApprovalDataInfo
    {
        public ApprovalDataInfo()
        {
        }
        public int Id { get; set; }
        public int? ApprovalId { get; set; }
        public int? ItemId { get; set; }
        public RenlazaType ItemType { get; set; }
        public int StatusId { get; set; }
        public string StatusName { get; set; }
        public int? Result { get; set; }
        public string StatusColorRgb
        {
            get { return StatusInfo.ColortoString(StatusColor); }
            set { StatusColor = StatusInfo.StringtoColor(value); }
        }

        public System.Drawing.Color StatusColor { get; set; }

        public DateTime? ApprovalDate { get; set; }
    }
}
