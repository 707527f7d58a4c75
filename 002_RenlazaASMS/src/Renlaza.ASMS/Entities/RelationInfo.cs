/*
 * Links a parent identifier to a child identifier, with an optional relation type, user and
 * creation time.
 */
using System;

namespace Renlaza.ASMS.Entities
{
    [Serializable]
    public class RelationInfo
    {
        public int ParentId { get; set; }
        public int ChildId { get; set; }
        public int? TypeId { get; set; }
        public int? UserId { get; set; }
        public DateTime? Created { get; set; }

    }
}
