using System.Data.Entity.ModelConfiguration;
using Renlaza.ASMS.Entities;

namespace Renlaza.ASMS.Data.Mapper
{
    /// <summary>
    /// Mapea la entidad <see cref="RoutingManualInfo"/> (enrutamientos manuales) con la tabla ASMS_ROUTING_MANUAL.
    /// </summary>
    internal class RoutingManualMapper : EntityTypeConfiguration<RoutingManualInfo>
    {
        /// <summary>
        /// Constructor del mapper de RoutingManualInfo.
        /// </summary>
        /// <param name="schema">Esquema de la base de datos.</param>
        public RoutingManualMapper(string schema)
        {
            ToTable("ASMS_ROUTING_MANUAL", schema);

            HasKey(x => x.Id);
            Property(x => x.Id).HasColumnName("ID");
            Property(x => x.UserInactive).HasColumnName("USER_INACTIVE");
            Property(x => x.UserReplace).HasColumnName("USER_REPLACE");
            Property(x => x.CauseId).HasColumnName("CAUSE_ID");
            Property(x => x.Date).HasColumnName("ROUTING_DATE");
            Property(x => x.CreateUser).HasColumnName("CREATE_USER");
            Property(x => x.CaseId).HasColumnName("CASE_ID");
            Property(x => x.CaseType).HasColumnName("CASE_TYPE");

            Ignore(x => x.UserInactiveName);
            Ignore(x => x.UserReplaceName);
            Ignore(x => x.CauseName);
        }
    }
}
