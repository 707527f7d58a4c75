/*
 * Carries one project, its owner and the lists that make up its configuration; the integer Active
 * flag also has a boolean view for callers.
 */
using System.Collections.Generic;
namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// Clase intermedia entre la entidad del modelo y la base de datos de ASM15
    /// </summary>
    public class ProjectInfo
    {
        public ProjectInfo()
        {

        }
        public int Id { get; set; }
        public string Name { get; set; }
        public int Active { get; set; }
        public string Description { get; set; }
        public int UserId { get; set; }
        public string UserName { get; set; }
        /// <summary>
        /// Any nonzero Active reads as true, so Active = 2 gives true; setting it writes back only
        /// 1 or 0.
        /// </summary>
        public bool IsActive { get { return Active != 0; } set { Active = value ? 1 : 0; } }
        /// <summary>
        /// The constructor leaves every list null until a caller assigns it.
        /// </summary>
        public List<SettingInfo> Settings { get; set; }
        public List<StatusInfo> States { get; set; }
        public List<StatusTransitionInfo> Transitions { get; set; }
        public List<StatusReasonInfo> Reasons { get; set; }
        public List<FieldInfo> Fields { get; set; }
        public List<FieldStatusInfo> FieldStatus { get; set; }
        public List<FieldValueInfo> FieldValues { get; set; }
        public List<ApprovalInfo> Approvals { get; set; }


    }
}
