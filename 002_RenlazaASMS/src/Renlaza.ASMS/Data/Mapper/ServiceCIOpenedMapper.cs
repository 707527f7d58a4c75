using System.Data.Entity.ModelConfiguration;
using Renlaza.ASMS.Entities;

namespace Renlaza.ASMS.Data.Mapper
{
    /// <summary>
    /// Mapea la entidad <see cref="ServiceCIOpenedInfo"/> (activos de los servicios abiertos) con la tabla QUAMELIO_SERVICE_CI.
    /// </summary>
    internal class ServiceCIOpenedMapper : EntityTypeConfiguration<ServiceCIOpenedInfo>
    {
        /// <summary>
        /// Constructor del mapper de ServiceCIOpenedInfo.
        /// </summary>
        /// <param name="schema">Esquema de la base de datos.</param>
        public ServiceCIOpenedMapper(string schema)
        {
            ToTable("QUAMELIO_SERVICE_CI", schema);

            HasKey(x => new { x.ServiceId, x.CIId });
            Property(x => x.ServiceId).HasColumnName("FL_INT_SERVICE_ID");
            Property(x => x.CIId).HasColumnName("FL_INT_CI_ID");
        }
    }
}
