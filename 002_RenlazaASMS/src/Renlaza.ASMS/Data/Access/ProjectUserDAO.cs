namespace Renlaza.ASMS.Data.Access
{
    using System;
    using System.Data.Entity;
    using System.Linq;
    using Entities;
    using Data.Context;

    /// <summary>
    /// Class for manage the Project User
    /// </summary>
    public class ProjectUserDAO : BaseDAO<ProjectUserInfo, BaseContext>
    {
        #region Constructor

        /// <summary>
        /// Create a instance for the Project User class
        /// </summary>
        /// <param name="context">Context to inject</param>        
        public ProjectUserDAO(BaseContext context)
            : base(context)
        {            
        }
        #endregion

        #region Public Methods
        
        /// <summary>
        /// Add a project user
        /// </summary>
        /// <param name="userId">User identifier</param>
        /// <param name="projectId">Project identifer</param>
        /// <param name="type">Project User type</param>
        public void Add(int userId, int projectId, RenlazaType type)
        {
            // ProfileId and CalendarId stay unset here; use the five-argument overload to give
            // them values.
            this.Add(new ProjectUserInfo { UserId = userId, ProjectId = projectId, Type =  type });                                 
        }

        /// <summary>
        /// Add a project user
        /// </summary>
        /// <param name="userId">User identifier</param>
        /// <param name="projectId">Project identifer</param>
        /// <param name="type">Entity Type</param>
        /// <param name="profileId">Profile identifier</param>
        /// <param name="calendarId">calendar identifier</param>
        public void Add(int userId, int projectId, RenlazaType type, int? profileId, int? calendarId)
        {
            this.Add(new ProjectUserInfo
            {
                UserId = userId,
                ProjectId = projectId,
                Type = type,
                ProfileId = profileId,
                CalendarId = calendarId
            });
        }
        
        /// <summary>
        /// Delete a project user
        /// </summary>
        /// <param name="userId">User identifier</param>
        /// <param name="projectId">Project identifer</param>
        /// <param name="type">Type</param>
        public void Delete(int userId, int projectId, RenlazaType type)
        {
            // Only searches entities this context already tracks (Local), not the database. A row
            // that was never loaded is not found here.
            var p = context.ProjectUsers.Local.Where(x => x.UserId == userId && x.ProjectId == projectId && x.Type == type).FirstOrDefault();           

            if (p == null)
            {
                // When nothing is tracked, a stub holding only these three values is attached.
                // This assumes they identify the stored row, since no other field is set.
                p = new ProjectUserInfo { UserId = userId, ProjectId = projectId, Type = type };
            }

            context.Entry(p).State = EntityState.Deleted;
            // Saves at once, so any other pending changes on the shared context are committed in
            // the same call. In EF6 a delete that affects no rows raises a concurrency exception.
            context.SaveChanges(); 
        }

        /// <summary>
        /// Validates if the User belong to any project
        /// </summary>
        /// <param name="userId">Specifies the user's identifier</param>
        /// <param name="type">Specifies whteher is technical project or knowledge base</param>
        /// <returns>true if the user belongs to any project of the type; false: otherwise</returns>
        public bool UserInAnyProject(int userId, RenlazaType type)
        {            
            // Any runs as an existence query against the database, so added rows that have not
            // been saved are not counted.
            return context.ProjectUsers.Any(x => x.UserId == userId && x.Type == type);
        }
        #endregion
    }
}
