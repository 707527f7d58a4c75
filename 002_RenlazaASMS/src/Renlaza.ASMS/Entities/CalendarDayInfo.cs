using System;

namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// Datos del calendario
    /// </summary>
    [Serializable]
    public class CalendarDayInfo
    {
        /// <summary>
        /// Gets or sets the id del dia
        /// </summary>
        /// <value>The id.</value>
        public int Id { get; set; }

        /// <summary>
        /// Gets or sets the calendar id.
        /// </summary>
        /// <value>The calendar id.</value>
        public int CalendarId { get; set; }

        /// <summary>
        /// Gets or sets the date del dia
        /// </summary>
        /// <value>The date.</value>
        public DateTime Date { get; set; }
    }
}
