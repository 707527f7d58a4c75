using System;

namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// defines the <see cref="AppointmentInfo" /> class.
    /// </summary>
    public class AppointmentInfo
    {
        /// <summary>
        /// initialice a new instance of the <see cref="AppointmentInfo"/> class.
        /// </summary>
        public AppointmentInfo()
        {
        }

        /// <summary>
        /// Gets or sets the start.
        /// </summary>
        public DateTime Start { get; set; }

        /// <summary>
        /// Gets or sets the end.
        /// </summary>
        public DateTime End { get; set; }

        /// <summary>
        /// Gets or sets the subject.
        /// </summary>
        public string Subject { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the location.
        /// </summary>
        public string Location { get; set; }
    }
}
