using System;

namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// Calendar Hour Object
    /// </summary>
    [Serializable]
    public class CalendarHourInfo
    {
        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        /// <value>The id.</value>
        public int Id { get; set; }
        
        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name { get { return ""; } }

        /// <summary>
        /// Gets or sets the calendar id.
        /// </summary>
        /// <value>The calendar id.</value>
        public int? CalendarId { get; set; }

        /// <summary>
        /// Gets or sets the start date.
        /// </summary>
        /// <value>The start date.</value>
        public DateTime StartDate { get; set; }

        /// <summary>
        /// Gets the start date db.
        /// </summary>
        /// <value>The start date db.</value>
        public DateTime StartDateDB 
        {
            get
            {
                return Generic.DatefromPresentWeek(StartDate);
            }
            set
            {
                StartDate =  Generic.DatetoPresentWeek(value);
            }
        }
        
        /// <summary>
        /// Gets or sets the end date.
        /// </summary>
        /// <value>The end date.</value>
        public DateTime EndDate { get; set; }

        /// <summary>
        /// Gets the end date db.
        /// </summary>
        /// <value>The end date db.</value>
        public DateTime EndDateDB
        {
            get
            {
                return Generic.DatefromPresentWeek(EndDate);
            }
            set
            {
                EndDate = Generic.DatetoPresentWeek(value);
            }
        }
    }
}
