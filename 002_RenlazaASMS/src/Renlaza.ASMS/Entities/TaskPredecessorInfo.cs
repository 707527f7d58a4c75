/*
 * Serializable link within a model between a predecessor task id and a successor task id, with a
 * link type.
 */
using System;

namespace Renlaza.ASMS.Entities
{
    [Serializable]
    public class TaskPredecessorInfo
    {
        public TaskPredecessorInfo()
        {
        }
        public int Id { get; set; }

        public int? PredecesorId { get; set; }

        public int? SuccesorId { get; set; }

        public int? ModelId { get; set; }
        public TaskPredecessorType Type { get; set; }
    }
}
