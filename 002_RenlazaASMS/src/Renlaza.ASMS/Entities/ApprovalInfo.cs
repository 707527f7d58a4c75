/*
 * Serializable definition of an approval step, tied to a model, project, template, server, profile
 * and type. It holds the status ids and reason ids used for more-info, refused and approved
 * outcomes. The status color round-trips through a string form via StatusInfo helpers, and the
 * nullable Active value is mirrored by the IsActive boolean.
 */
using System;

namespace Renlaza.ASMS.Entities
{
    [Serializable]
    public class ApprovalInfo
    {
        public ApprovalInfo()
        {
        }
        public int? Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public int StatusId { get; set; }
        public string StatusName { get; set; }
        public string StringStatusColor
        {
            get { return StatusInfo.ColortoString(StatusColor); }
            set { StatusColor = StatusInfo.StringtoColor(value); }
        }
        public System.Drawing.Color StatusColor { get; set; }
        public int? Ammount { get; set; }
        public int? Percent { get; set; }
        public int? MoreInfoStatusId { get; set; }
        public int? MoreInfoReasonId { get; set; }
        public int? RefusedStatusId { get; set; }
        public int? RefusedReasonId { get; set; }
        public int? ApprovedStatusId { get; set; }
        public int? ApprovedReasonId { get; set; }
        public int? ModelId { get; set; }
        public RenlazaType Type { get; set; }
        public int? ProjectId { get; set; }
        public int? Active { get; set; }
        /// <summary>
        /// IsActive reads true whenever Active is not 0, including when Active is null, because a
        /// lifted null != 0 comparison is true. Setting it stores 1 or 0.
        /// </summary>
        public bool IsActive
        {
            get { return Active != 0; }
            set { Active = value ? 1 : 0; }
        }
        public int? TemplateId { get; set; }
        public int? ServerId { get; set; }
        public int? ProfileId { get; set; }
        /// <summary>
        /// Autoaprobar Aprobador Especialista
        /// </summary>
        public bool SpecialistBossApprove { get; set; }
        /// <summary>
        /// Autoaprobar Aprobador Cliente
        /// </summary>
        public bool CustomerBossApprove { get; set; }
    }
}
