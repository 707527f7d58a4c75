/*
 * Maps closed service stages onto QUAMELIO_SERVICE_STAGE_CLOSED in the caller's schema, keeping an
 * estimated and a real date for each stage.
 */
using System.Data.Entity.ModelConfiguration;

namespace Renlaza.QUAMELIO.Data.Mapper
{
    using Renlaza.QUAMELIO.Entities;

    /// <summary>
    /// Represents a item stage closed.
    /// </summary>
    internal class ServiceStageClosedMapper : EntityTypeConfiguration<ServiceStageClosedInfo>
    {
        public ServiceStageClosedMapper(string schema)
        {
            ToTable("QUAMELIO_SERVICE_STAGE_CLOSED", schema);
            // Keying on ServiceId and Stage allows only one row per stage of each service.
            HasKey(x => new { x.ServiceId, x.Stage });
            Property(x => x.ServiceId).HasColumnName("SERVICE_ID");
            Property(x => x.Stage).HasColumnName("STAGE_ID");
            Property(x => x.EstimatedDate).HasColumnName("ESTIMATED_DATE");
            Property(x => x.RealDate).HasColumnName("REAL_DATE");
        }
    }
}
