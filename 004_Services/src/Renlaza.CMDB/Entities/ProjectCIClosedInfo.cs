namespace Renlaza.CMDB.Entities
{
    /// <summary>
    /// Class ProjectCIClosedInfo.
    /// </summary>
    public class ProjectCIClosedInfo : ProjectCIInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ProjectCIClosedInfo"/> class.
        /// </summary>
        public ProjectCIClosedInfo()
            : base()
        {

        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ProjectCIClosedInfo"/> class.
        /// </summary>
        /// <param name="item">The item.</param>
        public ProjectCIClosedInfo(ProjectCIInfo item)
            : base()
        {
            // The ProjectCIInfo constructor runs first and sets nothing, so CIId starts at 0 and
            // ProjectId at null.
            ASMS.Entities.Generic.CopyValues<ProjectCIClosedInfo, ProjectCIInfo>(item, this);
        }
    }
}
