/*
 * Maps the role-permission link entity to AFW_ROLE_PERMISSION in the given schema. It is keyed by
 * the permission and role identifiers together, and the Audit flag is stored in IS_AUDIT.
 */
using Renlaza.ASMS.Entities;
using System.Data.Entity.ModelConfiguration;

namespace Renlaza.ASMS.Data.Mapper
{
    /// <summary>
    /// Clase RolePermissionMapper.
    /// </summary>
    internal class RolePermissionMapper : EntityTypeConfiguration<RolePermissionInfo>
    {
        /// <summary>
        /// Constructor RolePermissionMapper.
        /// </summary>
        /// <param name="schema">Esquema de base de datos a usar.</param>
        public RolePermissionMapper(string schema)
        {
            ToTable("AFW_ROLE_PERMISSION", schema);
            // Permission Id
            HasKey(rolePermission => new { rolePermission.PermissionId, rolePermission.RoleId });
            // Together with ROLE_ID this column forms the key, so EF tracks one link per
            // permission and role pair.
            Property(rolePermission => rolePermission.PermissionId)
                .HasColumnName("PERM_ID");
            Property(rolePermission => rolePermission.RoleId)
                .HasColumnName("ROLE_ID");
            Property(rolePermission => rolePermission.Audit)
                .HasColumnName("IS_AUDIT");
            // Only Audit is persisted; IsAudit is left out of the model.
            Ignore(rolePermission => rolePermission.IsAudit);
        }
    }
}
