/*
 * Maps ServiceStageOpenedInfo to QUAMELIO_SERVICE_STAGE in the caller's schema. The composite key
 * of ServiceId and Stage allows at most one row per stage of a service, holding its estimated and
 * real dates.
 */
using System.Data.Entity.ModelConfiguration;
using Renlaza.QUAMELIO.Entities;

namespace Renlaza.QUAMELIO.Data.Mapper
{    
    internal class ServiceStageOpenedMapper : EntityTypeConfiguration<ServiceStageOpenedInfo>
    {        
        public ServiceStageOpenedMapper(string schema)        
        {
            ToTable("QUAMELIO_SERVICE_STAGE", schema);

            // Llaves primarias.
            HasKey(x => new { x.ServiceId, x.Stage });

            // Mapeos.
            Property(x => x.ServiceId).HasColumnName("SERVICE_ID");
            Property(x => x.Stage).HasColumnName("STAGE_ID");
            Property(x => x.EstimatedDate).HasColumnName("ESTIMATED_DATE");
            Property(x => x.RealDate).HasColumnName("REAL_DATE");
        }
    }
}
