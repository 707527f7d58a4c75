/*
 * Maps TimeStatusInfo to ASMS_TIMES_STATUS in the caller's schema. Status and time together form
 * the key, and Timer is the only other stored value.
 */
using System.Data.Entity.ModelConfiguration;
using Renlaza.ASMS.Entities;

namespace Renlaza.ASMS.Data.Mapper
{
    /// <summary>
    /// Mapper para la entidad <see cref="TimeStatusInfo"/>.
    /// </summary>
    internal class TimeStatusMapper : EntityTypeConfiguration<TimeStatusInfo>
    {
        public TimeStatusMapper(string schema)
        {
            ToTable("ASMS_TIMES_STATUS", schema);

            // A status can appear at most once for a given time, and StatusId comes first in key
            // order.
            HasKey(x => new
            {
                x.StatusId,
                x.TimeId
            });

            Property(x => x.StatusId).HasColumnName("STATUS_ID");
            Property(x => x.TimeId).HasColumnName("TIME_ID");
            Property(x => x.Timer).HasColumnName("TIMER");
           
            // These three display values have no columns.
            Ignore(x => x.StatusName);
            Ignore(x => x.TimeName);
            Ignore(x => x.StatusColor);
        }
    }
}
