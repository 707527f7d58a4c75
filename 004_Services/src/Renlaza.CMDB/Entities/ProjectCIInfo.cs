namespace Renlaza.CMDB.Entities
{
    using System;

    /// <summary>
    /// Class ProjectCIInfo.
    /// </summary>
    [Serializable]
    public class ProjectCIInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ProjectCIInfo"/> class.
        /// </summary>
        public ProjectCIInfo()
        {
        }

        /// <summary>
        /// Gets or sets the ci identifier.
        /// </summary>
        /// <value>The ci identifier.</value>
        public int CIId { get; set; }

        /// <summary>
        /// Gets or sets the project identifier.
        /// </summary>
        /// <value>The project identifier.</value>
        public int? ProjectId { get; set; }
    }
}
