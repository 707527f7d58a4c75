/*
 * Maps the company SLA entity onto the QUAMELIO_SLA_VENDOR table in the schema the caller passes
 * in.
 */
using Renlaza.QUAMELIO.Entities;
using System.Data.Entity.ModelConfiguration;

namespace Renlaza.QUAMELIO.Data.Mapper
{
    internal class SlaCompanyMapper : EntityTypeConfiguration<SlaCompanyInfo>
    {
        public SlaCompanyMapper(string schema)
        {
            ToTable("QUAMELIO_SLA_VENDOR", schema);
            // Composite key: one row, and so one SLA_ID, per company, service and type
            // combination; EF6 uses this member order for Find.
            HasKey(x => new { x.CompanyId, x.ServiceId, x.Type });

            Property(x => x.CompanyId).HasColumnName("COMPANY_ID");
            Property(x => x.ServiceId).HasColumnName("SER_ID");
            Property(x => x.Type).HasColumnName("TYPE_ID");
            Property(x => x.SlaId).HasColumnName("SLA_ID");
        }
    }
}
