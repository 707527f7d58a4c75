using System;

namespace Renlaza.ASMS.Entities
{
    /// <summary>
    /// news
    /// </summary>
    public class NewsInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NewsInfo"/> class.
        /// </summary>
        public NewsInfo()
        {
        }

        /// <summary>
        /// Gets or sets the Id.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Gets or sets the User Id.
        /// </summary>
        public int UserId { get; set; }

        /// <summary>
        /// Gets or sets the title.
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// Gets or sets the body.
        /// </summary>
        public string Body { get; set; }

        /// <summary>
        /// Gets or sets the News date.
        /// </summary>
        public DateTime? NewsDate { get; set; }

        /// <summary>
        /// Gets or sets the order.
        /// </summary>
        public int? Order { get; set; }

        /// <summary>
        /// Gets or sets the visible.
        /// </summary>
        public int Visible { get; set; }

        /// <summary>
        /// Gets or sets the project Id.
        /// </summary>
        public int ProjectId { get; set; }

        /// <summary>
        /// Gets or sets the Publish date.
        /// </summary>
        public DateTime? PublishDate { get; set; }

        /// <summary>
        /// Gets or sets the subtitle.
        /// </summary>
        public string Subtitle { get; set; }
    }
}
