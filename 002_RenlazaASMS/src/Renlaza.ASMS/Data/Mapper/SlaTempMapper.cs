/*
 * Entity Framework configuration that maps SLA records in the schema the caller passes in.
 */
using System.Data.Entity.ModelConfiguration;
using Renlaza.ASMS.Entities;

namespace Renlaza.ASMS.Data.Mapper
{
    internal class SlaTempMapper : EntityTypeConfiguration<SlaTempInfo>
    {
        public SlaTempMapper(string schema)
        {
            this.ToTable("V_QUAMELIO_SLA", schema);
            // Entity Framework needs a key for every entity type, so Id is declared as the key and
            // mapped to SLA_ID.
            this.HasKey(x => x.Id);

            this.Property(x => x.Id).HasColumnName("SLA_ID");
            this.Property(x => x.Name).HasColumnName("NAME");
            this.Property(x => x.Description).HasColumnName("DESCRIPCION");
            this.Property(x => x.ContractType).HasColumnName("CONTRACT_TYPE");
        }
    }
}
