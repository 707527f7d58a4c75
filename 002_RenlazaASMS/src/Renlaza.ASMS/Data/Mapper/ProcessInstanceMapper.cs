/*
 * Maps ProcessInstanceInfo onto ASMS_BPROCESS_INSTANCE in the given schema. Each row holds the
 * process, user, state, start, end and modification data.
 */
using System.Data.Entity.ModelConfiguration;
using Renlaza.ASMS.Entities;

namespace Renlaza.ASMS.Data.Mapper
{
    internal class ProcessInstanceMapper : EntityTypeConfiguration<ProcessInstanceInfo>
    {
        public ProcessInstanceMapper(string schema)
        {
            ToTable("ASMS_BPROCESS_INSTANCE", schema);
            HasKey(x => x.Id);
            Property(x => x.Id).HasColumnName("ID");
            Property(x => x.ProcessId).HasColumnName("PROCESS_ID");
            Property(x => x.UserId).HasColumnName("USER_ID");
            Property(x => x.State).HasColumnName("STATE");
            Property(x => x.StartDate).HasColumnName("START_DATE");
            Property(x => x.EndDate).HasColumnName("END_DATE");
            Property(x => x.ModifiedDate).HasColumnName("MODIFIED_DATE");
            // ModifierId is read from and written to MODIFIER_ID, which sits next to
            // MODIFIED_DATE.
            Property(x => x.ModifierId).HasColumnName("MODIFIER_ID");
        }
    }
}
