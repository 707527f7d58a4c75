using Renlaza.Common.Util;
using System;

namespace Renlaza.QUAMELIO.Entities
{
    /// <summary>
    /// Event source configuration information.
    /// </summary>
    [Serializable]
    public class EventConfigInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EventConfigInfo"/> class.
        /// </summary>
        public EventConfigInfo()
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
        /// Gets or sets the name of the server.
        /// </summary>
        /// <value>The name of the server.</value>
        public string ServerName { get; set; }

        /// <summary>
        /// Gets or sets the name of the user.
        /// </summary>
        /// <value>The name of the user.</value>
        public string UserName { get; set; }

        /// <summary>
        /// Gets or sets the name of the domain.
        /// </summary>
        /// <value>The name of the domain.</value>
        public string DomainName { get; set; }

        /// <summary>
        /// Gets or sets the password.
        /// </summary>
        /// <value>The password.</value>
        public string Password { get; set; }

        /// <summary>
        /// Gets or sets the encrypted password as stored in the database.
        /// </summary>
        /// <value>The encrypted password.</value>
        public string DBPassword
        {
            // DBPassword has no backing field and is only a view over Password, so Password alone
            // holds the state and the two cannot disagree.
            get
            {
                // Encrypts on every read, so each access pays that cost, and anything reading this
                // property gets the encrypted form of the current Password.
                return Encryption.Encrypt(this.Password, null);
            }
            set
            {
                // Writing decrypts the given value straight into Password; a database load that
                // sets DBPassword is what fills Password.
                this.Password = Encryption.Decrypt(value, null);
            }
        }

        /// <summary>
        /// Gets or sets the name of the log.
        /// </summary>
        /// <value>The name of the log.</value>
        public string LogName { get; set; }

        /// <summary>
        /// Gets or sets the name of the source.
        /// </summary>
        /// <value>The name of the source.</value>
        public string SourceName { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>The description.</value>
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is active.
        /// </summary>
        /// <value><c>true</c> if this instance is active; otherwise, <c>false</c>.</value>
        public bool IsActive { get; set; }

        /// <summary>
        /// Gets or sets the project id.
        /// </summary>
        /// <value>The project id.</value>
        public int? ProjectId { get; set; }

        /// <summary>
        /// Gets or sets the schedule id.
        /// </summary>
        /// <value>The schedule id.</value>
        public int? ScheduleId { get; set; }

        /// <summary>
        /// Gets or sets the schedule.
        /// </summary>
        /// <value>The schedule.</value>
        public Renlaza.Common.Entities.ScheduleInfo Schedule { get; set; }

        /// <summary>
        /// Gets or sets the correlation.
        /// </summary>
        /// <value>The correlation.</value>
        public string Correlation { get; set; }

        /// <summary>
        /// Gets or sets the correlation clause.
        /// </summary>
        /// <value>The correlation clause.</value>
        public string CorrelationClause { get; set; }

        /// <summary>
        /// Gets or sets the last execution date.
        /// </summary>
        /// <value>The last execution date.</value>
        public DateTime? LastExecutionDate { get; set; }
    }
}
