using System.Data.Entity.ModelConfiguration;
using Renlaza.ASMS.Entities;

namespace Renlaza.ASMS.Data.Mapper
{
    /// <summary>
    /// Mapea la entidad <see cref="RoutingConfigInfo"/> (configuraciones de los enrutamientos) con la tabla ASMS_ROUTING_CONFIG.
    /// </summary>
    internal class RoutingConfigMapper : EntityTypeConfiguration<RoutingConfigInfo>
    {
        /// <summary>
        /// Constructor del mapper de RoutingConfigInfo.
        /// </summary>
        /// <param name="schema">Esquema de la base de datos.</param>
        public RoutingConfigMapper(string schema)
        {
            ToTable("ASMS_ROUTING_CONFIG", schema);

            HasKey(x => x.Id);
            Property(x => x.Id).HasColumnName("ID");
            Property(x => x.RoutingId).HasColumnName("ROUTING_ID");
            Property(x => x.ProjectId).HasColumnName("PROJECT_ID");
            Property(x => x.GroupId).HasColumnName("GROUP_ID");
            Property(x => x.CaseType).HasColumnName("CASE_TYPE");
            Property(x => x.Balance).HasColumnName("BALANCE_TYPE");
            Property(x => x.UserId).HasColumnName("USER_ID");

            Ignore(x => x.ProjectName);
            Ignore(x => x.GroupName);
            Ignore(x => x.UserName);
        }
    }
}
