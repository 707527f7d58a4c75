using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.Drawing;

namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// Estado de un modelo en el que corre (o se detiene) el reloj de un tiempo.
    /// </summary>
    [Serializable]
    public class TimeStatusInfo
    {
        /// <summary>
        /// Identificador del estado.
        /// </summary>
        public int StatusId { get; set; }

        /// <summary>
        /// Nombre del estado.
        /// </summary>
        public string StatusName { get; set; }

        /// <summary>
        /// Identificador del tiempo.
        /// </summary>
        public int TimeId { get; set; }

        /// <summary>
        /// Nombre del tiempo.
        /// </summary>
        public string TimeName { get; set; }

        /// <summary>
        /// Indica si el reloj corre en el estado.
        /// </summary>
        public bool Timer { get; set; }

        /// <summary>
        /// Color del estado.
        /// </summary>
        public Color StatusColor { get; set; }

        /// <summary>
        /// Color del estado en formato Aarrggbb.
        /// </summary>
        [NotMapped]
        public string StringStatusColor
        {
            get { return StatusInfo.ColortoString(StatusColor); }
            set { StatusColor = StatusInfo.StringtoColor(value); }
        }
    }
}
