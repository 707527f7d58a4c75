/*
 * Serializable relation type between a source and a target item type, with names, an optional
 * behavior and a reverse flag. Builtin relation types report not editable.
 */
using System;

namespace Renlaza.ASMS.Entities
{
    [Serializable]
    public class RelationTypeInfo
    {
        public RelationTypeInfo()
        {
        }
        public int Id { get; set; }
        public string SourceName { get; set; }
        public string TargetName { get; set; }
        public RenlazaType SourceType { get; set; }
        public RenlazaType TargetType { get; set; }
        public bool IsBuiltin { get; set; }
        public bool IsEditable { get { return !IsBuiltin; } }
        public bool IsReverse { get; set; }
        public BehaviorType? Behavior { get; set; }
    }
}
