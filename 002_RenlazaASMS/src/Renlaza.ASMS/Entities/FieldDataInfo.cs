using Renlaza.Common;
using System;
using System.IO;
using System.Xml.Serialization;

namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// Informacion de un dato
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(FieldOpenedDataInfo))]
    public class FieldDataInfo
    {
        /// <summary>
        /// identificador del campo
        /// </summary>
        public int? FieldId { get; set; }
        /// <summary>
        /// identificador del elemento a usar el campo
        /// </summary>
        public int? ItemId { get; set; }
        /// <summary>
        /// campo identificador del campo
        /// </summary>
        public string Identifier { get; set; }
        /// <summary>
        /// nombre visual del campo
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// descripcion del campo
        /// </summary>
        public string Description { get; set; }
        /// <summary>
        /// identificador del catalogo del campo
        /// </summary>
        public int? CatalogId { get; set; }
        /// <summary>
        /// tipo de datos del campo
        /// </summary>
        public FieldType? FieldType { get; set; }
        /// <summary>
        /// estado que indica si el campo es obligatorio
        /// </summary>
        public bool Mandatory { get; set; }
        /// <summary>
        /// estado que indica si el campo es visible
        /// </summary>
        public bool Visible { get; set; }
        /// <summary>
        /// Estado que indica si el campo esta habilitado
        /// </summary>
        public bool Enable { get; set; }
        /// <summary>
        /// entero que determina el orden del campo
        /// </summary>
        public int? Order { get; set; }
        /// <summary>
        /// tipo de valor si p-existe un dato asociado
        /// </summary>
        public string StringValue { get; set; }
        /// <summary>
        /// tipo de valor si p-existe un dato asociado
        /// </summary>
        public int? IntValue { get; set; }
        /// <summary>
        /// tipo de valor si p-existe un dato asociado
        /// </summary>
        public DateTime? DateValue { get; set; }
        /// <summary>
        /// tipo de valor si p-existe un dato asociado
        /// </summary>
        public bool? BoolValue { get; set; }
        /// <summary>
        /// tipo de valor si p-existe un dato asociado
        /// </summary>
        public double? FloatValue { get; set; }
        /// <summary>
        /// Estrem con los valores binarios o archivos para almacenar
        /// </summary>
        [System.Web.Script.Serialization.ScriptIgnore]
        public Stream InputStream { get; set; }
        /// <summary>
        /// Tipo de elemento del dato
        /// </summary>
        public RenlazaType? Type { get; set; }
    }
}
