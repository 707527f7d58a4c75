using System;

namespace Renlaza.QUAMELIO.Entities
{
    /// <summary>
    /// Filters used when reading emails.
    /// </summary>
    [Serializable]
    public class MailFilterInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MailFilterInfo"/> class.
        /// </summary>
        public MailFilterInfo() { }

        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        /// <value>The id.</value>
        public int Id { get; set; }
        /// <summary>
        /// Gets or sets the server id.
        /// </summary>
        /// <value>The server id.</value>
        public int ServerId { get; set; }
        /// <summary>
        /// Gets or sets the text.
        /// </summary>
        /// <value>The text.</value>
        public string Text { get; set; }
        /// <summary>
        /// Gets or sets the type.
        /// </summary>
        /// <value>The type.</value>
        public int Type { get; set; }
    }
}
