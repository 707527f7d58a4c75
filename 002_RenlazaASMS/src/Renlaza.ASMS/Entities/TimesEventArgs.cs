using System;
using System.Collections.Generic;

namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// Datos del evento que se produce cuando cambian los tiempos de los elementos.
    /// </summary>
    public class TimesEventArgs : EventArgs
    {
        /// <summary>
        /// Tiempos que cambiaron.
        /// </summary>
        public List<TimeDataInfo> Data { get; set; }
    }
}
