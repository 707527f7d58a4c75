using System.Data.Entity.ModelConfiguration;
using Renlaza.QUAMELIO.Entities;

namespace Renlaza.QUAMELIO.Data.Mapper
{
    /// <summary>
    ///		Mapea la abstraccion a EntityFramework para las operaciones al contexto de datos sobre la tabla
    /// </summary>
    internal class SlaCiMapper : EntityTypeConfiguration<SlaCiInfo>
    {       
        public SlaCiMapper(string schema)
        {
            // SlaId is not part of the key (ServiceId, CiId), so a CI links to a service only
            // once, whatever the SLA.
            ToTable("QUAMELIO_SLA_CI", schema);

            // Llaves primarias.
            HasKey(x => new { x.ServiceId, x.CiId });

            // Mapeos.
            Property(x => x.SlaId).HasColumnName("SLA_ID");
            Property(x => x.CiId).HasColumnName("CI_ID");
            Property(x => x.ServiceId).HasColumnName("SER_ID");
        }
    }
}
