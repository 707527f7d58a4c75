/*
 * Configures, for the Entity Framework Code First model, how permission entities map to the
 * AFW_PERMISSIONS table in the schema given to the constructor. Each mapped property gets its own
 * PERM_ column, and IsAudit is kept out of the store.
 */
using System.Data.Entity.ModelConfiguration.Conventions;
using Renlaza.ASMS.Entities;
using System.Data.Entity.ModelConfiguration;

namespace Renlaza.ASMS.Data.Mapper
{
    /// <summary>
    /// Clase PermissionMapper.
    /// </summary>
    internal class PermissionMapper : EntityTypeConfiguration<PermissionInfo>
    {
        /// <summary>
        /// Constructor PermissionMapper.
        /// </summary>
        /// <param name="schema">Esquema de base de datos a usar.</param>
        public PermissionMapper(string schema)
        {
            // Passing schema here qualifies the table name, so the same mapping can target
            // whichever schema the caller supplies.
            ToTable("AFW_PERMISSIONS", schema);
            // Id
            HasKey(permission => permission.Id);
            Property(permission => permission.Id)
                .HasColumnName("PERM_ID");
            // Name
            Property(permission => permission.Name)
                .HasColumnName("PERM_NAME");
            // Parent
            Property(permission => permission.ParentId)
                .HasColumnName("PERM_PARENT");
            Property(permission => permission.IsActive)
                .HasColumnName("PERM_IS_ACTIVE");
            Property(permission => permission.Application)
                .HasColumnName("PERM_APPLICATION_ID");
            // IsAudit has no column, so EF neither loads nor saves it.
            Ignore(permission=>permission.IsAudit);
        }
    }
}
