/*
 * Maps one SLA time record and keeps its priority list as a JSON string in Priority, which
 * Priorities converts on every read and write.
 */
using System.Collections.Generic;
using System.Web.Script.Serialization;

namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// Clase que mapea un registro de la tabla 'Tiempos_SLAs'
    /// </summary>
    [System.Serializable]
    public class TimeSlaInfo
    {
        public int? SlaId { get; set; }
        public string SlaName { get; set; }
        public int? TimeId { get; set; }
        public string TimeName { get; set; }
        public int? Target { get; set; }
        public int? Compliance { get; set; }
        public string Priority { get; set; }
        /// <summary>
        /// Prioridades del SLA
        /// </summary>
        public List<TimePriorityInfo> Priorities
        {
            // Each read deserializes Priority again, so editing the returned list does not change
            // Priority; assign the list back to store the edits. A null or empty Priority gives an
            // empty list.
            get
            {
                if (string.IsNullOrEmpty(Priority))
                {
                    return new List<TimePriorityInfo>();
                }
                else
                {
                    return new JavaScriptSerializer().Deserialize<List<TimePriorityInfo>>(Priority);
                }
            }
            set
            {
                // Assigning null stores "null", which a later read deserializes to null rather
                // than an empty list.
                Priority = new JavaScriptSerializer().Serialize(value);
            }
        }
    }
}
