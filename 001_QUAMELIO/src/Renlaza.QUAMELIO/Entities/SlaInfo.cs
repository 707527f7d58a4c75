/*
 * Serializable SLA record with state, calendar, contract dates, review and finish alarm settings,
 * and a custom field list exposed as Additionals. Its computed members work as in the service
 * record: StringStatusColor converts StatusColor through StatusInfo, isClosed compares FinalStatus
 * with 1, and Additionals passes through to Fields.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Renlaza.QUAMELIO.Entities;
using Renlaza.ASMS.Entities;

namespace Renlaza.QUAMELIO.Entities
{
    [Serializable]
    [System.Xml.Serialization.XmlInclude(typeof(SlaOpenedInfo))]
    public class SlaInfo
    {
        public SlaInfo()
        {
            // Only Fields is created here; Name, Description and the other reference properties
            // start null, unlike the service record's blanked strings.
            this.Fields = new FieldDataList();
        }

        public int Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public int? StateId { get; set; }
        public string StateName { get; set; }
        public int? CalendarId { get; set; }
        public string CalendarName { get; set; }
        public string StringStatusColor
        {
            get { return StatusInfo.ColortoString(StatusColor); }
            set { StatusColor = StatusInfo.StringtoColor(value); }
        }
        public Color StatusColor { get; set; }
        public int? ReasonId { get; set; }
        public string ReasonName { get; set; }
        public RenlazaType? ContractType { get; set; }
        public int? ProjectId { get; set; }
        public DateTime? FinishDate { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? ReviewDate { get; set; }
        public bool FinishHasAlarm { get; set; }
        public int? FinishLimitDays { get; set; }
        public bool ReviewHasAlarm { get; set; }
        public int? ReviewLimitDays { get; set; }
        public int? FinishTemplateId { get; set; }
        public bool FinishScheduleFlag { get; set; }

        public int? ReviewTemplateId { get; set; }
        public bool ReviewScheduleFlag { get; set; }

        public DateTime? OpenedDate { get; set; }
        public DateTime? ClosedDate { get; set; }
        public int? PreviousStateId { get; set; }
        public DateTime? ModifiedDate { get; set; }
        public int? ModifierId { get; set; }
        /// <summary>
        /// True only for FinalStatus equal to 1; a null FinalStatus reads as not closed.
        /// </summary>
        public bool isClosed => FinalStatus == 1;
        public int? FinalStatus { get; set; }
        public List<FieldDataInfo> Additionals
        {
            // Needs Fields to be non-null; the ScriptIgnore below keeps the list out of JSON
            // except through this property.
            get { return this.Fields.Fields; }
            set { this.Fields.Fields = value; }
        }
        [System.Web.Script.Serialization.ScriptIgnore]
        public FieldDataList Fields { get; set; }
    }
}
