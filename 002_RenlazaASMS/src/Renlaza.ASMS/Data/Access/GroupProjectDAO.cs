/*
 * Links groups to projects under a profile. Add and Delete each build a new GroupProjectInfo from
 * the three ids and pass it to the inherited BaseDAO method of the same name.
 */
namespace Renlaza.ASMS.Data.Access
{
    using System.Collections.Generic;
    using Context;
    using Entities;

    /// <summary>
    /// Group Project DAO
    /// </summary>
    public class GroupProjectDAO : BaseDAO<GroupProjectInfo, BaseContext>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GroupProjectDAO"/> class.
        /// </summary>
        /// <param name="context"></param>
        public GroupProjectDAO(BaseContext context) : base(context)
        {
        }

        public void Add(int projectId, int groupId, int profileId)
        {
            Add(new GroupProjectInfo {GroupId = groupId, ProjectId = projectId, ProfileId = profileId});
        }

        /// <summary>
        /// Only the three ids are set on the instance passed on; no stored record is loaded first.
        /// </summary>
        public void Delete(int projectId, int groupId, int profileId)
        {
            Delete(new GroupProjectInfo {GroupId = groupId, ProjectId = projectId, ProfileId = profileId});
        }

        /// <summary>
        /// Matches on project id alone, so links for every group and profile of that project are
        /// returned.
        /// </summary>
        public List<GroupProjectInfo> ListbyProject(int projectId)
        {
            return List(x => x.ProjectId == projectId);
        }
    }
}
