using System;
using System.Collections.Generic;
namespace Renlaza.ASMS.Entities
{
    [Serializable]
    public class ContractInfo
    {
        public ContractInfo()
        {
            // Fields is created here because Additionals reads and writes through it. Setting
            // Fields to null makes Additionals throw.
            Fields = new FieldDataList
            {

            };
        }
        public int Id { get; set; }
        public string Name { get; set; }
        public int? CompanyId { get; set; }
        public string CompanyName { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public int? Day { get; set; }
        public decimal? Value { get; set; }
        public int? ModelId { get; set; }
        public string ModelName { get; set; }
        public string Description { get; set; }
        public int? UserId { get; set; }
        public string UserName { get; set; }
        public int? StateId { get; set; }
        public string StateName { get; set; }
        public int? ReasonId { get; set; }
        public string ReasonName { get; set; }
        public bool HasAlarm { get; set; }
        public RenlazaType Type { get; set; }
        /// <summary>
        /// Numeric view of Type. The enum cast accepts any int without checking that it is a
        /// defined RenlazaType value.
        /// </summary>
        public int TypeId
        {
            get { return (int)Type; }
            set { Type = (RenlazaType)value; }
        }
        public int? ClassId { get; set; }

        /// <summary>
        /// Campo que contiene el color del estado en formato Aarrggbb
        /// Ex. FF0000FF = Color Azul.
        /// </summary>
        public string StringStatusColor
        {
            get { return StatusInfo.ColortoString(StatusColor); }
            set { StatusColor = StatusInfo.StringtoColor(value); }
        }
        /// <summary>
        /// Campo que contiene el color del estado
        /// </summary>
        public System.Drawing.Color StatusColor { get; set; }
        /// <summary>
        /// Campo opcional que contiene el id de una plantilla asociada al servicio.
        /// </summary>
        public int? TemplateId { get; set; }
        /// <summary>
        /// Campo que indica si hay agendamientos activos
        /// </summary>
        public bool ScheduleFlag { get; set; }
        /// <summary>
        /// Campo que indica la fecha de modificacion de la plantilla
        /// </summary>
        public DateTime? ModifiedDate { get; set; }
        /// <summary>
        /// Campo que indica la persona que modifico la plantilla
        /// </summary>
        public int? ModifierId { get; set; }

        /// <summary>
        /// Exposes the items of Fields, so serializers see the list here while Fields itself is
        /// hidden.
        /// </summary>
        public List<FieldDataInfo> Additionals
        {
            get
            {
                return Fields.Fields;
            }
            set
            {
                Fields.Fields = value;
            }
        }
        /// <summary>
        /// JavaScriptSerializer skips Fields, so its data travels only through Additionals.
        /// </summary>
        [System.Web.Script.Serialization.ScriptIgnore]
        public FieldDataList Fields { get; set; }
    }
}
