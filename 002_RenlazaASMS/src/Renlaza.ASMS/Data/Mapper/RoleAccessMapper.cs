/*
 * Maps the role access entity onto the AFW_ROLE_ACCESS table of the schema passed to the
 * constructor, keyed by Id, and gives each stored property its ROAC_ column name, since Entity
 * Framework would otherwise look for columns named after the properties.
 */
using Renlaza.ASMS.Entities;
using System.Data.Entity.ModelConfiguration;

namespace Renlaza.ASMS.Data.Mapper
{
    /// <summary>
    /// Mapper for roles access
    /// </summary>
    internal class RoleAccessMapper : EntityTypeConfiguration<RoleAccessInfo>
    {
        /// <summary>
        /// Build an instance of a <see cref="RoleAccessMapper"/>
        /// </summary>
        /// <param name="schema">Database schema</param>
        public RoleAccessMapper(string schema)
        {
            this.ToTable("AFW_ROLE_ACCESS", schema);

            //Key
            this.HasKey(q => q.Id);

            //Columns
            this.Property(x => x.Id).HasColumnName("ROAC_ID");
            this.Property(x => x.GroupId).HasColumnName("ROAC_GROU_ID");
            this.Property(x => x.RoleId).HasColumnName("ROAC_ROLE_ID");
            this.Property(x => x.ProjectId).HasColumnName("ROAC_PROJ_ID");
            this.Property(x => x.UserId).HasColumnName("ROAC_USER_ID");
            this.Property(x => x.ProjectDeny).HasColumnName("ROAC_PROJ_DENY");
            this.Property(x => x.ParentGroupId).HasColumnName("ROAC_GROU_PARENT");
            // IsProjectDeny is kept out of the model, so it is never read from or written to the
            // table; only ProjectDeny is stored, in ROAC_PROJ_DENY.
            this.Ignore(x => x.IsProjectDeny);
        }
    }
}
