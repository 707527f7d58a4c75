using Renlaza.ASMS.Entities;
using Renlaza.Common.Entities;
using System.Collections.Generic;

namespace Renlaza.ASMS.Interfaces
{
    /// <summary>
    /// Interface IPermission
    /// </summary>
    public interface IPermission
    {
        /// <summary>
        /// Searches the no role.
        /// </summary>
        /// <param name="filter">The filter.</param>
        /// <param name="roleId">The role identifier.</param>
        /// <returns>List&lt;PermissionInfo&gt;.</returns>
        List<PermissionInfo> SearchnoRole(string filter, int roleId);

        /// <summary>
        /// Searches the no role.
        /// </summary>
        /// <param name="filter">The filter.</param>
        /// <param name="roleId">The role identifier.</param>
        /// <param name="application">The application.</param>
        /// <returns>List&lt;PermissionInfo&gt;.</returns>
        List<PermissionInfo> SearchnoRole(string filter, int roleId, ApplicationCode application);

        /// <summary>
        /// Lists the by role.
        /// </summary>
        /// <param name="roleId">The role identifier.</param>
        /// <returns>List&lt;PermissionInfo&gt;.</returns>
        List<PermissionInfo> ListbyRole(int roleId);

        /// <summary>
        /// Lists the by role.
        /// </summary>
        /// <param name="roleId">The role identifier.</param>
        /// <param name="application">The application.</param>
        /// <returns>List&lt;PermissionInfo&gt;.</returns>
        List<PermissionInfo> ListbyRole(int roleId, ApplicationCode application);
    }
}
