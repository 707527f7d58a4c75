namespace Renlaza.ASMS.Data.Access
{
    using Context;
    using Entities;

    /// <summary>
    /// Implements a role permission DAO
    /// </summary>
    public class RolePermissionDAO : BaseDAO<RolePermissionInfo, BaseContext>
    {
        /// <summary>
        /// Inicializa una nueva instancia de la clase RolePermissionDAO
        /// <remarks>
        /// Creation Date:14/06/2011
        /// </remarks>
        /// </summary>
        /// <param name="context">Instancia del contexto</param>
        /// <remarks>
        /// Creation Date:14/06/2011
        /// </remarks>
        public RolePermissionDAO(BaseContext context)
            : base(context)
        {
        }

        /// <summary>
        /// Adds the <see cref="RolePermissionInfo"/> entity
        /// </summary>
        /// <param name="roleId">Role identifier to add</param>
        /// <param name="permissionId">Permission identifier to add</param>
        /// <param name="isAudit">Indicates if the permission have audit</param>
        public void Add(int roleId, int permissionId, bool isAudit)
        {
            // RoleId and PermissionId form the pair being linked. IsAudit is stored along with
            // them.
            this.Add(new RolePermissionInfo() { RoleId = roleId, PermissionId = permissionId, IsAudit = isAudit });
        }

        /// <summary>
        /// Deletes the <see cref="RolePermissionInfo"/> entity
        /// </summary>
        /// <param name="roleId">Role identifier to delete</param>
        /// <param name="permissionId">Permission identifier to delete</param>
        public void Delete(int roleId, int permissionId)
        {
            // Only RoleId and PermissionId are set. IsAudit stays at its default, so the pair
            // alone identifies the row.
            this.Delete(new RolePermissionInfo() { RoleId = roleId, PermissionId = permissionId });
        }

        /// <summary>
        /// Modifies the <see cref="RolePermissionInfo"/> entity
        /// </summary>
        /// <param name="roleId">Role identifier to modify</param>
        /// <param name="permissionId">Permission identifier to modify</param>
        /// <param name="isAudit">Indicates if the permission have audit</param>
        public void Update(int roleId, int permissionId, bool isAudit)
        {
            // A new instance carrying all three values is passed on. RoleId and PermissionId name
            // the pair, and IsAudit is the only other value set.
            this.Update(new RolePermissionInfo() { RoleId = roleId, PermissionId = permissionId, IsAudit = isAudit });
        }
    }
}
