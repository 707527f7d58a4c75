using Renlaza.ASMS.Entities;
using Renlaza.Common.Entities;
using System.Collections.Generic;

namespace Renlaza.ASMS.Interfaces
{
    /// <summary>
    /// Interface IRoles
    /// </summary>
    public interface IRoles
    {
        /// <summary>
        /// Gets the object.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <returns>RoleInfo.</returns>
        RoleInfo GetObject(int id);

        /// <summary>
        /// Lists the specified role identifier.
        /// </summary>
        /// <param name="application">The application.</param>
        /// <returns>List&lt;RoleInfo&gt;.</returns>
        List<RoleInfo> List(ApplicationCode application);

        /// <summary>
        /// Searches the specified text.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="application">The application.</param>
        /// <returns>List&lt;RoleInfo&gt;.</returns>
        List<RoleInfo> Search(string text, ApplicationCode application);

        /// <summary>
        /// Searches the specified text.
        /// </summary>
        /// <param name="filter">The filter.</param>
        /// <param name="groupId">The group identifier.</param>
        /// <returns>List&lt;RoleInfo&gt;.</returns>
        List<RoleInfo> SearchnoGroup(string filter, int groupId);

        /// <summary>
        /// Lists the by identifier.
        /// </summary>
        /// <param name="groupId">The group identifier.</param>
        /// <returns>List&lt;RoleInfo&gt;.</returns>
        List<RoleInfo> ListbyGroup(int groupId);

        /// <summary>
        /// Searches the no user.
        /// </summary>
        /// <param name="filter">The filter.</param>
        /// <param name="userId">The user identifier.</param>
        /// <returns>List&lt;RoleInfo&gt;.</returns>
        List<RoleInfo> SearchnoUser(string filter, int userId);

        /// <summary>
        /// Lists the by user.
        /// </summary>
        /// <param name="userId">The user identifier.</param>
        /// <returns>List&lt;RoleInfo&gt;.</returns>
        List<RoleInfo> ListbyUser(int userId);

        /// <summary>
        /// Adds the user.
        /// </summary>
        /// <param name="rolId">The rol identifier.</param>
        /// <param name="userId">The user identifier.</param>
        void AddUser(int rolId, int userId);

        /// <summary>
        /// User contained on this role.
        /// </summary>
        /// <param name="rolId">The rol identifier.</param>
        /// <param name="userId">The user identifier.</param>
        /// <returns><c>true</c> if user contained already this role; otherwise, <c>false</c>.</returns>
        bool UserHasRol(int rolId, int userId);

        /// <summary>
        /// Deletes the user.
        /// </summary>
        /// <param name="rolId">The rol identifier.</param>
        /// <param name="userId">The user identifier.</param>
        void DeleteUser(int rolId, int userId);

        /// <summary>
        /// Adds the group.
        /// </summary>
        /// <param name="rolId">The rol identifier.</param>
        /// <param name="groupId">The group identifier.</param>
        void AddGroup(int rolId, int groupId);

        /// <summary>
        /// Deletes the group.
        /// </summary>
        /// <param name="rolId">The rol identifier.</param>
        /// <param name="groupId">The group identifier.</param>
        void DeleteGroup(int rolId, int groupId);

        /// <summary>
        /// Adds the permission.
        /// </summary>
        /// <param name="roleId">The role identifier.</param>
        /// <param name="permissionId">The permission identifier.</param>
        /// <param name="isAudit">Determine if the current permission is audited.</param>
        void AddPermission(int roleId, int permissionId, bool isAudit);

        /// <summary>
        /// Deletes the permission.
        /// </summary>
        /// <param name="roleId">The role identifier.</param>
        /// <param name="permissionId">The permission identifier.</param>
        void DeletePermission(int roleId, int permissionId);

        /// <summary>
        /// Updates a permission for role. If exists the permission to update the info.
        /// </summary>
        /// <param name="roleId">Role identifier.</param>
        /// <param name="permissionId">Permission identifier.</param>
        /// <param name="isAudit">Determine if the current permission is audited.</param>
        void UpdatePermission(int roleId, int permissionId, bool isAudit);

        /// <summary>
        /// Updates the specified item.
        /// </summary>
        /// <param name="item">The item.</param>
        void Update(RoleInfo item);

        /// <summary>
        /// Deletes the specified role identifier.
        /// </summary>
        /// <param name="roleId">The role identifier.</param>
        void Delete(int roleId);

        /// <summary>
        /// Adds the specified item.
        /// </summary>
        /// <param name="item">The item.</param>
        void Add(RoleInfo item);
    }
}
