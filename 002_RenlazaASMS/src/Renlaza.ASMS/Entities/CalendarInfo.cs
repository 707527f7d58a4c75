using System;

namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// Datos de calendario
    /// </summary>
    [Serializable]
    public class CalendarInfo
    {
        /// <summary>
        /// Constructor del calendario
        /// </summary>
        public CalendarInfo()
        {
        }

        /// <summary>
        /// Campo del identificador del calendario
        /// </summary>
        public int? Id { get; set; }

        /// <summary>
        /// Campo nombre del calendario
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Campo descripcion del calendario
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Campo de la última fecha en que se tomó la foto del calendario.
        /// </summary>
        public DateTime? LastShot { get; set; }
    }
}
