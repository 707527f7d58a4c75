/*
 * Serializable survey setup tied to a type, model, project, start and end status, template and
 * server.
 */
using System;
using Renlaza.Common.Entities;
namespace Renlaza.ASMS.Entities
{
    [Serializable]
    public class SurveyConfigInfo
    {
        /// <summary>
        /// Marked NonSerialized, so binary serialization drops the Schedule object and keeps only
        /// ScheduleId. A deserialized instance has Schedule null until it is set again.
        /// </summary>
        [NonSerialized]
        private ScheduleInfo schedule;
        public SurveyConfigInfo()
        {
        }
        public int Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string Title { get; set; }
        public RenlazaType Type { get; set; }
        public int? ModelId { get; set; }
        public int? ProjectId { get; set; }
        public int? StartStatusId { get; set; }
        public int? EndStatusId { get; set; }
        public int? ModifiedBy { get; set; }
        public bool IsActive { get; set; }
        public int? SurveyId { get; set; }
        public int? ScheduleId { get; set; }
        /// <summary>
        /// Reads and writes the non-serialized field above.
        /// </summary>
        public ScheduleInfo Schedule { get { return schedule; } set { this.schedule = value; } }
        public int? TemplateId { get; set; }
        public int? ServerId { get; set; }
    }
}
