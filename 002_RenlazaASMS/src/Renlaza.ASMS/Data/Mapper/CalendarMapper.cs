/*
 * Maps a calendar header row with its name, description and last-shot value, keyed by CALENDAR_ID.
 * This mapping configures no relationship to days or hours.
 */
using System.Data.Entity.ModelConfiguration;

using Renlaza.ASMS.Entities;

namespace Renlaza.ASMS.Data.Mapper
{
    internal class CalendarMapper : EntityTypeConfiguration<CalendarInfo>
    {
        public CalendarMapper(string schema)
        {
            ToTable("ASMS_CALENDAR", schema);

            HasKey(x => x.Id);

            Property(x => x.Id).HasColumnName("CALENDAR_ID");
            Property(x => x.Name).HasColumnName("CALENDAR_NAME");
            Property(x => x.Description).HasColumnName("CALENDAR_DESCRIPTION");
            Property(x => x.LastShot).HasColumnName("SDB_LAST_SHOT");
        }
    }
}
