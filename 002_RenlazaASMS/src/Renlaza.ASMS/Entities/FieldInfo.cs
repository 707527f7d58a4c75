/*
 * Serializable definition of a custom field on a model or project. A field counts as builtin when
 * BuiltinId has a value, and only non-builtin fields report IsEditable.
 */
using System;

namespace Renlaza.ASMS.Entities
{
    [Serializable]
    public class FieldInfo
    {
        public FieldInfo()
        {
        }
        public int? Id { get; set; }
        public string Name { get; set; }
        public string Identifier { get; set; }
        public string Description { get; set; }
        public FieldType FieldType { get; set; }
        public RenlazaType Type { get; set; }
        public int? ProjectId { get; set; }
        public int? ModelId { get; set; }
        public int? Order { get; set; }
        public bool IsEditable { get { return !IsBuiltin; } }
        /// <summary>
        /// Any BuiltinId value, including 0, makes the field builtin.
        /// </summary>
        public bool IsBuiltin { get { return BuiltinId.HasValue; } }
        public int? BuiltinId { get; set; }
        public int? CatalogId { get; set; }
    }
}
