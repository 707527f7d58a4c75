/*
 * Maps a calendar hour row and persists only its id, its calendar id and the two DB-suffixed date
 * properties.
 */
using System.Data.Entity.ModelConfiguration;

using Renlaza.ASMS.Entities;

namespace Renlaza.ASMS.Data.Mapper
{
    internal class CalendarHourMapper : EntityTypeConfiguration<CalendarHourInfo>
    {
        public CalendarHourMapper(string schema)
        {
            ToTable("ASMS_CALENDAR_HOURS", schema);

            HasKey(x => x.Id);

            Property(x => x.Id).HasColumnName("HOUR_ID");
            Property(x => x.CalendarId).HasColumnName("CALE_ID");
            Property(x => x.StartDateDB).HasColumnName("START_DATE");
            Property(x => x.EndDateDB).HasColumnName("END_DATE");

            // These three properties get no column, so Entity Framework neither loads nor saves
            // them. Only StartDateDB and EndDateDB reach START_DATE and END_DATE.
            Ignore(x => x.Name);
            Ignore(x => x.StartDate);
            Ignore(x => x.EndDate);
        }
    }
}
