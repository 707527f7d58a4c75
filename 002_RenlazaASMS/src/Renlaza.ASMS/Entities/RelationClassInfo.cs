/*
 * Serializable pair of source and target item types, with each type exposed as its enum name and
 * its int value.
 */
using System;

namespace Renlaza.ASMS.Entities
{
    [Serializable]
    public class RelationClassInfo
    {
        private string targetName;

        public RelationClassInfo()
        {

        }
        public RenlazaType SourceType { get; set; }
        public RenlazaType TargetType { get; set; }
        public string SourceName { get { return SourceType.ToString(); } }
        public int SourceId { get { return (int)SourceType; } }
        public string TargetName
        {
            // A null or blank name falls back to TargetType's enum name and caches it, so later
            // TargetType changes keep the earlier name.
            get { if (string.IsNullOrWhiteSpace(targetName)) targetName = TargetType.ToString(); return targetName; }
            set { targetName = value; }
        }
        public int TargetId { get { return (int)TargetType; } }
    }
}
