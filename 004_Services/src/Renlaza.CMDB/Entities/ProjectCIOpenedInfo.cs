namespace Renlaza.CMDB.Entities
{
    /// <summary>
    /// Class ProjectCIOpenedInfo.
    /// </summary>
    public class ProjectCIOpenedInfo : ProjectCIInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ProjectCIOpenedInfo"/> class.
        /// </summary>
        public ProjectCIOpenedInfo()
            : base()
        {

        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ProjectCIOpenedInfo"/> class.
        /// </summary>
        /// <param name="item">The item.</param>
        public ProjectCIOpenedInfo(ProjectCIInfo item)
            : base()
        {
            // The ProjectCIInfo constructor runs first and sets nothing, so CIId starts at 0 and
            // ProjectId at null.
            ASMS.Entities.Generic.CopyValues<ProjectCIOpenedInfo, ProjectCIInfo>(item, this);
        }

    }
}
