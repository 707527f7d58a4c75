namespace Renlaza.CMDB.Entities
{
    using System;

    /// <summary>
    /// Class AuditInfo.
    /// </summary>
    public class AuditInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AuditInfo"/> class.
        /// </summary>
        public AuditInfo()
        {
        }

        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        /// <value>The id.</value>
        public int Id { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>The description.</value>
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the responsible id.
        /// </summary>
        /// <value>The responsible id.</value>
        public int? ResponsibleId { get; set; }

        /// <summary>
        /// Gets or sets the name of the responsible.
        /// </summary>
        /// <value>The name of the responsible.</value>
        public string ResponsibleName { get; set; }

        /// <summary>
        /// Gets or sets the initial date.
        /// </summary>
        /// <value>The initial date.</value>
        public DateTime? InitialDate { get; set; }

        /// <summary>
        /// Gets or sets the final date.
        /// </summary>
        /// <value>The final date.</value>
        public DateTime? FinalDate { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance has alarm.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance has alarm; otherwise, <c>false</c>.
        /// </value>
        public bool HasAlarm { get; set; }

        /// <summary>
        /// Gets or sets the alert day.
        /// </summary>
        /// <value>The alert day.</value>
        public int? AlertDay { get; set; }

        /// <summary>
        /// Gets or sets the project id.
        /// </summary>
        /// <value>The project id.</value>
        public int? ProjectId { get; set; }

        /// <summary>
        /// Gets or sets the template id.
        /// </summary>
        /// <value>The template id.</value>
        public int? TemplateId { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="AuditInfo"/> is scheduled.
        /// </summary>
        /// <value><c>true</c> if scheduled; otherwise, <c>false</c>.</value>
        public bool ScheduleFlag { get; set; }

        /// <summary>
        /// Gets or sets the modified date.
        /// </summary>
        /// <value>The modified date.</value>
        public DateTime? ModifiedDate { get; set; }

        /// <summary>
        /// Gets or sets the modifier id.
        /// </summary>
        /// <value>The modifier id.</value>
        public int? ModifierId { get; set; }
    }
}
