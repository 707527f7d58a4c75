using Renlaza.ASMS.Entities;
using System;

namespace Renlaza.QUAMELIO.Entities
{
    /// <summary>
    /// Cost model info.
    /// </summary>
    [Serializable]
    public class CostModelInfo
    { 
        /// <summary>
        /// Initializes a new instance of the <see cref="CostModelInfo"/> class.
        /// </summary>
        public CostModelInfo()
        { }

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
        /// Gets or sets the project id.
        /// </summary>
        /// <value>The project id.</value>
        public int ProjectId { get; set; }
    }
}
