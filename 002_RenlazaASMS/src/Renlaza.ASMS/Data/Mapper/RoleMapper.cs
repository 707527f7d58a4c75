/*
 * Maps the role entity onto AFW_ROLES in the schema given to the constructor, keyed by Id, and
 * binds each stored property to its ROLE_ column because the property names do not match the
 * columns.
 */
using System.Data.Entity.ModelConfiguration;
using Renlaza.ASMS.Entities;

namespace Renlaza.ASMS.Data.Mapper
{
    /// <summary>
    /// Mapper for rol
    /// </summary>
    internal class RoleMapper : EntityTypeConfiguration<RoleInfo>
    {
        /// <summary>
        /// Build an instance of <see cref="RoleMapper"/>
        /// </summary>
        /// <param name="schema">Database schema</param>
        public RoleMapper(string schema)
        {
            this.ToTable("AFW_ROLES", schema);

            //Key
            this.HasKey(x => x.Id);

            //Columns
            this.Property(x => x.Id).HasColumnName("ROLE_ID");
            this.Property(x => x.Name).HasColumnName("ROLE_NAME");
            this.Property(x => x.IsActive).HasColumnName("ROLE_IS_ACTIVE");
            this.Property(x => x.IsBuiltin).HasColumnName("ROLE_IS_BUILTIN");
            this.Property(x => x.Description).HasColumnName("ROLE_DESCRIPTION");
            // AppCode is the one property whose column name, ROLE_APPLICATION_ID, does not echo
            // the property name.
            this.Property(x => x.AppCode).HasColumnName("ROLE_APPLICATION_ID");
            this.Property(x => x.ConceptId).HasColumnName("ROLE_CONCEPT_ID");
            // IsEditable has no column and is excluded, so queries never fill it and inserts or
            // updates never write it.
            this.Ignore(x => x.IsEditable);
        }
    }
}
