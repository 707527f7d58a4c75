using System;
namespace Renlaza.ASMS.Entities
{
    [Serializable]
    public class InterfaceBuiltinInfo
    {
        /// <summary>
        /// Identificador
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// Recurso
        /// </summary>
        public string Resource { get; set; }
        /// <summary>
        /// Miembro
        /// </summary>
        public string Member { get; set; }
        /// <summary>
        /// Miembro de selección
        /// </summary>
        public string SelectMember { get; set; }
        /// <summary>
        /// Tipo de campo
        /// </summary>
        public FieldType FieldType { get; set; }
        /// <summary>
        /// Tipo
        /// </summary>
        public RenlazaType Type { get; set; }
        /// <summary>
        /// Clase
        /// </summary>
        public string ClassName { get; set; }

        public SearchField GetSearchField()
        {
            return new SearchField
            {
                Id = this.Id,
                Key = this.SelectMember,
                Name = this.Resource,
                Type = this.FieldType,
                Member = this.Member
            };
        }
    }
}
