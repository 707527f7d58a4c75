using System;

namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// Clase que define una opcion del campo
    /// </summary>
    [Serializable]
    public class FieldValueInfo
    {
        public FieldValueInfo()
        { }

        public int? Id { get; set; }
        public int? FieldId { get; set; }
        public string Value { get; set; }
        public int? ParentId { get; set; }
    }
}
