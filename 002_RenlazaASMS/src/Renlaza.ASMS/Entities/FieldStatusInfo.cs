using System;

namespace Renlaza.ASMS.Entities
{
    [Serializable]
    public class FieldStatusInfo
    {
        public FieldStatusInfo()
        {
        }

        public bool Mandatory { get; set; }
        public bool Visible { get; set; }
        public bool Enable { get; set; }
        public int? StatusId { get; set; }
        public string StatusName { get; set; }
        public int? FieldId { get; set; }
        public string FieldName { get; set; }

        /// <summary>
        /// Campo que contiene el color del estado en formato Aarrggbb
        /// Ex. FF0000FF = Color Azul.
        /// </summary>
        public string StringStatusColor
        {
            // Built from StatusColor on every read, so a change made through either property shows
            // up in both.
            get { return StatusInfo.ColortoString(StatusColor); }
            set { StatusColor = StatusInfo.StringtoColor(value); }
        }
        /// <summary>
        /// Campo que contiene el color del estado
        /// </summary>
        public System.Drawing.Color StatusColor { get; set; }
        public RenlazaConsoleType ConsoleType { get; set; }
    }
}
