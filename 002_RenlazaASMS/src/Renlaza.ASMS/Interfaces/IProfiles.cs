using Renlaza.ASMS.Entities;
using System.Collections.Generic;

namespace Renlaza.ASMS.Interfaces
{
    /// <summary>
    /// Interface IProfiles
    /// </summary>
    public interface IProfiles
    {
        /// <summary>
        /// Gets the object.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <returns>ProfileInfo.</returns>
        ProfileInfo GetObject(int id);

        /// <summary>
        /// Adds the specified item.
        /// </summary>
        /// <param name="item">The item.</param>
        void Add(ProfileInfo item);

        /// <summary>
        /// Updates the specified item.
        /// </summary>
        /// <param name="item">The item.</param>
        void Update(ProfileInfo item);

        /// <summary>
        /// Deletes the specified profile identifier.
        /// </summary>
        /// <param name="profileId">The profile identifier.</param>
        void Delete(int profileId);

        /// <summary>
        /// Lists this instance.
        /// </summary>
        /// <returns>List&lt;ProfileInfo&gt;.</returns>
        List<ProfileInfo> List();

        /// <summary>
        /// Searches the specified filter.
        /// </summary>
        /// <param name="filter">The filter.</param>
        /// <returns>List&lt;ProfileInfo&gt;.</returns>
        List<ProfileInfo> Search(string filter);

        /// <summary>
        /// Gets the by user.
        /// </summary>
        /// <param name="userId">The user identifier.</param>
        /// <param name="projectId">The project identifier.</param>
        /// <returns>ProfileInfo.</returns>
        ProfileInfo GetbyUser(int userId, int projectId);

        /// <summary>
        /// Gets the by group.
        /// </summary>
        /// <param name="groupId">The group identifier.</param>
        /// <param name="projectId">The project identifier.</param>
        /// <returns>ProfileInfo.</returns>
        ProfileInfo GetbyGroup(int groupId, int projectId);
    }
}
