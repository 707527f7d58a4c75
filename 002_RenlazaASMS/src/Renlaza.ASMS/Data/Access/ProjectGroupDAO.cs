namespace Renlaza.ASMS.Data.Access
{
    using Entities;
    using Data.Context;

    /// <summary>
    /// Class for manage the Project Group
    /// </summary>
    public class ProjectGroupDAO : BaseDAO<ProjectGroupInfo, BaseContext>
    {
        #region Constructor

        /// <summary>
        /// Create a instance for the Project Group class
        /// </summary>
        /// <param name="context">Context to inject</param>        
        public ProjectGroupDAO(BaseContext context)
            : base(context)
        {
        }
        #endregion  

        /// <summary>
        /// Add a project group
        /// </summary>
        /// <param name="groupId">Group identifier</param>
        /// <param name="projectId">Project identifer</param>
        /// <param name="type">Entity type</param>
        public void Add(int groupId, int projectId, RenlazaType type)
        {            
            // Only GroupId, ProjectId and Type are filled in; nothing here checks whether the same
            // group, project and type are already linked.
            this.Add(new ProjectGroupInfo
            {
                GroupId = groupId,
                ProjectId = projectId,
                Type = type
            });
        }        
    }   
}
