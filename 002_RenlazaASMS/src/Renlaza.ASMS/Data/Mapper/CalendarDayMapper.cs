/*
 * Maps one calendar day row, keyed by its own id column. CalendarId is stored beside the key and
 * the date, in the schema the caller passes in.
 */
using System.Data.Entity.ModelConfiguration;

using Renlaza.ASMS.Entities;

namespace Renlaza.ASMS.Data.Mapper
{
    internal class CalendarDayMapper : EntityTypeConfiguration<CalendarDayInfo>
    {
        public CalendarDayMapper(string schema)
        {
            ToTable("ASMS_CALENDAR_DAYS", schema);

            HasKey(x => x.Id);

            Property(x => x.Id).HasColumnName("DAY_ID");
            Property(x => x.CalendarId).HasColumnName("CALENDAR_ID");
            Property(x => x.Date).HasColumnName("FECHA");
        }
    }
}
