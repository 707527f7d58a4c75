/*
 * Serializable aggregate for a model. It holds the model's own identity, script, type and flags,
 * plus lists of the parts tied to it: states, transitions, reasons, fields with their per-status
 * rules and options, interfaces with their per-status rules, times, tasks with statuses and
 * predecessors, approvals and profiles. The constructor creates none of the lists, so each one
 * stays null until it is assigned.
 */
using System;
using System.Collections.Generic;
namespace Renlaza.ASMS.Entities
{
    [Serializable]
    public class ModelInfo
    {
        public ModelInfo()
        {
        }
        /// <summary>
        /// Identificador del modelo
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// descripcion del modelo
        /// </summary>
        public string Description { get; set; }
        /// <summary>
        /// Nombre del modelo
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// script del modelo
        /// </summary>
        public string Script { get; set; }
        public RenlazaType Type { get; set; }
        public bool IsActive { get; set; }
        /// <summary>
        /// identificador si es prederfinido.
        /// </summary>
        public bool IsBuiltin { get; set; }
        /// <summary>
        /// IsEditable is the inverse of the stored IsBuiltin flag, so builtin models report not
        /// editable.
        /// </summary>
        public bool IsEditable { get { return !IsBuiltin; } }
        public int? TimeId { get; set; }
        public int? ProfileId { get; set; }
        /// <summary>
        /// Null unless assigned, so check it before iterating.
        /// </summary>
        public List<StatusInfo> States { get; set; }
        public List<StatusTransitionInfo> Transitions { get; set; }
        public List<StatusReasonInfo> Reasons { get; set; }
        public List<FieldInfo> Fields { get; set; }
        public List<FieldStatusInfo> FieldStatus { get; set; }
        public List<FieldValueInfo> FieldValues { get; set; }
        public List<InterfaceInfo> Interfaces { get; set; }
        public List<InterfaceStatusInfo> InterfaceStatus { get; set; }
        public List<TimeInfo> Times { get; set; }
        public List<TimeStatusInfo> TimeStatus { get; set; }
        public List<TaskInfo> Tasks { get; set; }
        public List<TaskStatusInfo> TaskStatus { get; set; }
        public List<TaskPredecessorInfo> TaskPredecessors { get; set; }
        public List<ApprovalInfo> Approvals { get; set; }
        public List<ModelProfileInfo> Profiles { get; set; }
    }
}
