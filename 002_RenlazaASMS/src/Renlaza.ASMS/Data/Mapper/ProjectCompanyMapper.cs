/*
 * Maps ProjectCompanyInfo to the ASMS_PROJECT_VENDOR table under the given schema, linking
 * companies to projects by type.
 */
using System.Data.Entity.ModelConfiguration;
using Renlaza.ASMS.Entities;

namespace Renlaza.ASMS.Data.Mapper
{
    internal class ProjectCompanyMapper : EntityTypeConfiguration<ProjectCompanyInfo>
    {
        public ProjectCompanyMapper(string schema)
        {
            ToTable("ASMS_PROJECT_VENDOR", schema);

            HasKey(x => new { x.CompanyId, x.ProjectId, x.TypeId });
            // The property CompanyId reads the VENDOR_ID column, and ProjectId reads PROJ_ID.
            Property(x => x.CompanyId).HasColumnName("VENDOR_ID");
            Property(x => x.ProjectId).HasColumnName("PROJ_ID");
            Property(x => x.TypeId).HasColumnName("TYPE_ID");

            // Type is ignored and not stored. Only the TypeId column is persisted.
            Ignore(x => x.Type);
        }
    }
}
