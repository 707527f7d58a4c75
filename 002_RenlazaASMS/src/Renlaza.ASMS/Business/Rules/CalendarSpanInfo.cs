namespace Renlaza.ASMS.Business.Rules
{
    using System;
    /// <summary>
    /// Data model to handle calendar spans for calculate working time for tickets
    /// </summary>
    public class CalendarSpanInfo
    {
        /// <summary>
        /// Gets or sets the start date.
        /// </summary>
        /// <value>
        /// The start date.
        /// </value>
        public DateTime StartDate { get; set; }
        /// <summary>
        /// Gets or sets the end date.
        /// </summary>
        /// <value>
        /// The end date.
        /// </value>
        public DateTime EndDate { get; set; }
    }
}
