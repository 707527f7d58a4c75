/*
 * Maps user-to-SLA assignments onto QUAMELIO_SLA_USER in the given schema; keying on user and
 * service allows one SLA_ID per user for each service.
 */
using Renlaza.QUAMELIO.Entities;
using System.Data.Entity.ModelConfiguration;

namespace Renlaza.QUAMELIO.Data.Mapper
{
    internal class SlaUserMapper : EntityTypeConfiguration<SlaUserInfo>
    {
        public SlaUserMapper(string schema)
        {
            ToTable("QUAMELIO_SLA_USER", schema);
            HasKey(x => new { x.UserId, x.ServiceId });

            Property(x => x.UserId).HasColumnName("USER_ID");
            Property(x => x.ServiceId).HasColumnName("SER_ID");
            Property(x => x.SlaId).HasColumnName("SLA_ID");
        }
    }
}
