using Renlaza.ASMS.Entities;
using System;
using System.Xml.Serialization;

namespace Renlaza.QUAMELIO.Entities {
    /// <summary>
    /// Category info.
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(CategoryOpenedInfo))]
    [XmlInclude(typeof(CategoryClosedInfo))]
    public class CategoryInfo {

        /// <summary>
        /// Initializes a new instance of the <see cref="CategoryInfo"/> class.
        /// </summary>
        public CategoryInfo() { 
        }

        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        /// <value>The id.</value>
        public int? Id { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the index of the image.
        /// </summary>
        /// <value>The index of the image.</value>
        public int? ImageIndex { get; set; }

        /// <summary>
        /// Gets or sets the parent id.
        /// </summary>
        /// <value>The parent id.</value>
        public int? ParentId { get; set; }

        /// <summary>
        /// Gets or sets the status id.
        /// </summary>
        /// <value>The status id.</value>
        public int? StatusId { get; set; }

        /// <summary>
        /// Gets or sets the hierarchy.
        /// </summary>
        /// <value>The hierarchy.</value>
        public string Hierarchy { get; set; }
        /// <summary>
        /// Gets or sets the service identifier.
        /// </summary>
        /// <value>The service identifier.</value>
        public int? ServiceId { get; set; } 
    }
}
