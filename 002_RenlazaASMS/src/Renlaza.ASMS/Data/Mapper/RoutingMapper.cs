/*
 * Configures how Entity Framework maps RoutingInfo onto the ASMS_ROUTING table in the caller's
 * schema. A routing record holds a user, a date range, a cause, notify and balance settings,
 * creation data, an active flag, and calendar and shift ids.
 */
using System.Data.Entity.ModelConfiguration;
using Renlaza.ASMS.Entities;

namespace Renlaza.ASMS.Data.Mapper
{
    /// <summary>
    /// Mapea la entidad <see cref="RoutingInfo"/> (enrutamientos) con la tabla ASMS_ROUTING.
    /// </summary>
    internal class RoutingMapper : EntityTypeConfiguration<RoutingInfo>
    {
        /// <summary>
        /// Constructor del mapper de RoutingInfo.
        /// </summary>
        /// <param name="schema">Esquema de la base de datos.</param>
        public RoutingMapper(string schema)
        {
            ToTable("ASMS_ROUTING", schema);

            // Id alone identifies a routing row. Lookups and updates through the context match on
            // this column only.
            HasKey(x => x.Id);
            Property(x => x.Id).HasColumnName("ID");
            Property(x => x.UserId).HasColumnName("USER_ID");
            Property(x => x.InitialDate).HasColumnName("INITIAL_DATE");
            Property(x => x.FinalDate).HasColumnName("FINAL_DATE");
            Property(x => x.CauseId).HasColumnName("CAUSE_ID");
            Property(x => x.Notify).HasColumnName("NOTIFY");
            Property(x => x.Balance).HasColumnName("BALANCE_TYPE");
            Property(x => x.CreateUser).HasColumnName("CREATE_USER");
            Property(x => x.CreateDate).HasColumnName("CREATE_DATE");
            Property(x => x.Active).HasColumnName("ACTIVE");
            Property(x => x.CalendarId).HasColumnName("CALENDAR_ID");
            Property(x => x.ShiftId).HasColumnName("SHIFT_ID");

            // These four properties have no column in ASMS_ROUTING. Queries leave them unset, and
            // saves drop any values placed in them.
            Ignore(x => x.UserName);
            Ignore(x => x.CauseName);
            Ignore(x => x.IsNotify);
            Ignore(x => x.IsActive);
        }
    }
}
