namespace Renlaza.ASMS.Business.Rules
{
    using System;
    using Renlaza.ASMS.Entities;
    using Renlaza.ASMS.Interfaces;
    using System.Collections.Generic;
    using Renlaza.ASMS.Data.Access;
    using Renlaza.ASMS.Exceptions;
    using Renlaza.ASMS.Data.Context;
    using Renlaza.Common.Entities;
    using Renlaza.Common.Exceptions;

    /// <summary>
    /// Component for business logic to managed role information
    /// </summary>
    public class Roles : IRoles
    {
        #region Properties
        /// <summary>
        /// The context
        /// </summary>
        private readonly BaseContext context;

        /// <summary>
        /// The lazy module role
        /// </summary>
        private readonly Lazy<RoleDAO> lazyModuleRole;

        /// <summary>
        /// The lazy module role access
        /// </summary>
        private readonly Lazy<RoleAccessDAO> lazyModuleRoleAccess;

        /// <summary>
        /// The lazy module role permission
        /// </summary>
        private readonly Lazy<RolePermissionDAO> lazyModuleRolePermission;

        /// <summary>
        /// Gets the module role.
        /// </summary>
        /// <value>
        /// The module role.
        /// </value>
        private RoleDAO moduleRole
        {
            get
            {
                // The role DAO is created on first access only, so methods that use only the
                // access or permission DAO never build it.
                return this.lazyModuleRole.Value;
            }
        }

        /// <summary>
        /// Gets the module role access.
        /// </summary>
        /// <value>
        /// The module role access.
        /// </value>
        private RoleAccessDAO moduleRoleAccess
        {
            get
            {
                // The access DAO is built on first use; it backs the user and group assignments of
                // a role.
                return this.lazyModuleRoleAccess.Value;
            }
        }

        /// <summary>
        /// Gets the module role permission.
        /// </summary>
        /// <value>
        /// The module role permission.
        /// </value>
        private RolePermissionDAO moduleRolePermission
        {
            get
            {
                // The permission DAO is built on first use; it backs the add, update and delete of
                // role permissions.
                return this.lazyModuleRolePermission.Value;
            }
        }
        #endregion Properties

        #region Bussines

        /// <summary>
        /// Initializes a new instance of the <see cref="Roles" /> class.
        /// </summary>
        /// <param name="_context">Represent the role context.</param>
        /// <param name="_lazyModuleRole">Represent the role business.</param>
        /// <param name="_lazyModuleRoleAccess">Represent the role access business.</param>
        /// <param name="_lazyModuleRolePermission">Represent the role permission business.</param>
        public Roles(
            BaseContext _context,
            Lazy<RoleDAO> _lazyModuleRole,
            Lazy<RoleAccessDAO> _lazyModuleRoleAccess,
            Lazy<RolePermissionDAO> _lazyModuleRolePermission)
        {
            this.context = _context;
            this.lazyModuleRole = _lazyModuleRole;
            this.lazyModuleRoleAccess = _lazyModuleRoleAccess;
            this.lazyModuleRolePermission = _lazyModuleRolePermission;
        }

        /// <summary>
        /// implements GetObject method of IRole, Retrieve the information and validate it with the permissions
        /// </summary>
        /// <param name="id">
        /// The id.
        /// </param>
        /// <returns>
        /// Data retrieved role
        /// </returns>
        [ExceptionCallHandler(PolicyType.ServiceBoundary)]
        public RoleInfo GetObject(int id)
        {
            // GetObject takes its key as an object array; here it holds only the role identifier.
            return this.moduleRole.GetObject(new object[] { id });
        }

        /// <summary>
        /// Add information about the role
        /// </summary>
        /// <param name="item">Object containing information role</param>
        [ExceptionCallHandler(PolicyType.ServiceBoundary)]
        public void Add(RoleInfo item)
        {
            // A role added through this method is never built-in, whatever value the caller set on
            // IsBuiltin.
            item.IsBuiltin = false;
            this.moduleRole.Add(item);
        }

        /// <summary>
        /// Update information about the role
        /// </summary>
        /// <param name="item">That is the object containing information Role</param>
        [ExceptionCallHandler(PolicyType.ServiceBoundary)]
        public void Update(RoleInfo item)
        {
            this.moduleRole.Update(item);
        }

        /// <summary>
        /// Eliminates all role information from the database
        /// </summary>
        /// <param name="roleId">Identifier role</param>
        public void Delete(int roleId)
        {
            // The delete is committed only if the DAO call returns. Any exception rolls the
            // transaction back and is rethrown with its original stack trace, and the using block
            // disposes the transaction either way.
            using (var transaction = this.context.Database.BeginTransaction())
            {
                try
                {
                    this.moduleRole.Delete(roleId);
                    transaction.Commit();
                }
                catch (Exception)
                {
                    transaction.Rollback();
                    throw;
                }
            }
        }

        /// <summary>
        /// Come back the role list depending of some parameters, verify permission and apply follow description to it
        /// </summary>
        /// <param name="application">Application</param>
        /// <returns>
        /// List of Role Information
        /// </returns>
        [ExceptionCallHandler(PolicyType.ServiceBoundary)]
        public List<RoleInfo> List(ApplicationCode application)
        {
            List<ApplicationCode> applicationsList = new List<ApplicationCode>() { application };
            // The DAO filters by an array of application codes, and this method always passes
            // exactly one: the given application.
            return this.moduleRole.List(null, applicationsList.ToArray());
        }

        /// <summary>
        /// Search of the Roles depending of the text to find
        /// </summary>
        /// <param name="text">Text to search</param>
        /// <param name="application">Application</param>
        /// <returns>
        /// List of roles
        /// </returns>
        [ExceptionCallHandler(PolicyType.ServiceBoundary)]
        public List<RoleInfo> Search(string text, ApplicationCode application)
        {
            List<ApplicationCode> applicationsList = new List<ApplicationCode>() { application };
            // As in List, the search is limited to a one-element array holding the given
            // application.
            return this.moduleRole.Search(text, applicationsList.ToArray());
        }

        /// <summary>
        /// Searches the roles by filter that isn't asigned to a groupId
        /// </summary>
        /// <param name="filter">Contains the roles that are searching</param>
        /// <param name="groupId">Identifier of group</param>
        /// <returns>Returns the roles searched</returns>
        [ExceptionCallHandler(PolicyType.ServiceBoundary)]
        public List<RoleInfo> SearchnoGroup(string filter, int groupId)
        {
            return this.moduleRole.SearchnoGroup(filter, groupId);
        }

        /// <summary>
        /// List roles by group
        /// </summary>
        /// <param name="groupId">Identifier of group</param>
        /// <returns>List role Info</returns>
        [ExceptionCallHandler(PolicyType.ServiceBoundary)]
        public List<RoleInfo> ListbyGroup(int groupId)
        {
            return this.moduleRole.ListbyGroup(groupId);
        }

        /// <summary>
        /// Searches the role by user.
        /// </summary>
        /// <param name="filter">The filter.</param>
        /// <param name="userId">The user identifier.</param>
        /// <returns>Roles not associated to a user</returns>
        [ExceptionCallHandler(PolicyType.ServiceBoundary)]
        public List<RoleInfo> SearchnoUser(string filter, int userId)
        {
            return this.moduleRole.SearchnoUser(filter, userId);
        }

        /// <summary>
        /// Lists the user by role.
        /// </summary>
        /// <param name="userId">The user identifier.</param>
        /// <returns>User's roles list</returns>
        [ExceptionCallHandler(PolicyType.ServiceBoundary)]
        public List<RoleInfo> ListbyUser(int userId)
        {
            return this.moduleRole.ListbyUser(userId);
        }
        /// <summary>
        /// Adds a user rol.
        /// </summary>
        /// <param name="rolId">The rol id.</param>
        /// <param name="userId">The user id.</param>
        [ExceptionCallHandler(PolicyType.ServiceBoundary)]
        public void AddUser(int rolId, int userId)
        {
            // The assignment is forwarded as given; the role and user identifiers are not checked
            // here.
            this.moduleRoleAccess.AddUser(rolId, userId);
        }

        /// <summary>
        /// users has a rol.
        /// </summary>
        /// <param name="rolId">The rol id.</param>
        /// <param name="userId">The user id.</param>
        /// <returns>
        /// Has the rol a user
        /// </returns>
        [ExceptionCallHandler(PolicyType.ServiceBoundary)]
        public bool UserHasRol(int rolId, int userId)
        {
            return this.moduleRoleAccess.UserHasRol(rolId, userId);
        }

        /// <summary>
        /// Add a role to a group
        /// </summary>
        /// <param name="rolId">The role identifier</param>
        /// <param name="groupId">The group identifier</param>
        [ExceptionCallHandler(PolicyType.ServiceBoundary)]
        public void AddGroup(int rolId, int groupId)
        {
            // The group assignment is forwarded as given, with no check here that the role or
            // group exists.
            this.moduleRoleAccess.AddGroup(rolId, groupId);
        }

        /// <summary>
        /// Associate a permission to a role.
        /// </summary>
        /// <param name="roleId">
        /// The role identifier.
        /// </param>
        /// <param name="permissionId">
        /// The permission identifier.
        /// </param>
        /// <param name="isAudit">
        /// Specify whether audit or not the permission
        /// </param>
        [ExceptionCallHandler(PolicyType.ServiceBoundary)]
        public void AddPermission(int roleId, int permissionId, bool isAudit)
        {
            // The isAudit flag is passed through with the role and permission pair;
            // UpdatePermission changes it for an existing pair.
            this.moduleRolePermission.Add(roleId, permissionId, isAudit);
        }

        /// <summary>
        /// Update permission
        /// </summary>
        /// <param name="roleId">
        /// The role identifier.
        /// </param>
        /// <param name="permissionId">
        /// The permission identifier.
        /// </param>
        /// <param name="isAudit">
        /// Specify whether audit or not the permission
        /// </param>
        [ExceptionCallHandler(PolicyType.ServiceBoundary)]
        public void UpdatePermission(int roleId, int permissionId, bool isAudit)
        {
            this.moduleRolePermission.Update(roleId, permissionId, isAudit);
        }

        /// <summary>
        /// Delete permission
        /// </summary>
        /// <param name="roleId">
        /// The role identifier.
        /// </param>
        /// <param name="permissionId">
        /// The permission identifier.
        /// </param>
        [ExceptionCallHandler(PolicyType.ServiceBoundary)]
        public void DeletePermission(int roleId, int permissionId)
        {
            this.moduleRolePermission.Delete(roleId, permissionId);
        }

        /// <summary>
        /// Eliminates the role of user.
        /// </summary>
        /// <param name="rolId">The rol id.</param>
        /// <param name="userId">The user id.</param>
        [ExceptionCallHandler(PolicyType.ServiceBoundary)]
        public void DeleteUser(int rolId, int userId)
        {
            this.moduleRoleAccess.DeleteUser(rolId, userId);
        }

        /// <summary>
        /// Eliminates the role of the group
        /// </summary>
        /// <param name="rolId">Contains the ide of rol</param>
        /// <param name="groupId">Contains the id of group</param>
        [ExceptionCallHandler(PolicyType.ServiceBoundary)]
        public void DeleteGroup(int rolId, int groupId)
        {
            this.moduleRoleAccess.DeleteGroup(rolId, groupId);
        }
        #endregion Bussines
    }
}
