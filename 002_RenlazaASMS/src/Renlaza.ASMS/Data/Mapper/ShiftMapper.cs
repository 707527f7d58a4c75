using System.Data.Entity.ModelConfiguration;
using Renlaza.ASMS.Entities;

namespace Renlaza.ASMS.Data.Mapper
{
    /// <summary>
    /// Mapea la entidad <see cref="ShiftInfo"/> (turnos) con la tabla ASMS_SHIFT.
    /// </summary>
    internal class ShiftMapper : EntityTypeConfiguration<ShiftInfo>
    {
        /// <summary>
        /// Constructor del mapper de ShiftInfo.
        /// </summary>
        /// <param name="schema">Esquema de la base de datos.</param>
        public ShiftMapper(string schema)
        {
            ToTable("ASMS_SHIFT", schema);

            HasKey(x => x.Id);
            Property(x => x.Id).HasColumnName("ID");
            Property(x => x.UserId).HasColumnName("USER_ID");
            Property(x => x.GroupId).HasColumnName("GROUP_ID");
            Property(x => x.CalendarId).HasColumnName("CALENDAR_ID");
            Property(x => x.StartDate).HasColumnName("START_DATE");
            Property(x => x.EndDate).HasColumnName("END_DATE");

            Ignore(x => x.CalendarName);
        }
    }
}
