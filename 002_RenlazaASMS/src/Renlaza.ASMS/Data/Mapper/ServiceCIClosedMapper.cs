using System.Data.Entity.ModelConfiguration;
using Renlaza.ASMS.Entities;

namespace Renlaza.ASMS.Data.Mapper
{
    /// <summary>
    /// Mapea la entidad <see cref="ServiceCIClosedInfo"/> (activos de los servicios cerrados) con la tabla QUAMELIO_SERVICE_CI_CLOSED.
    /// </summary>
    internal class ServiceCIClosedMapper : EntityTypeConfiguration<ServiceCIClosedInfo>
    {
        /// <summary>
        /// Constructor del mapper de ServiceCIClosedInfo.
        /// </summary>
        /// <param name="schema">Esquema de la base de datos.</param>
        public ServiceCIClosedMapper(string schema)
        {
            ToTable("QUAMELIO_SERVICE_CI_CLOSED", schema);

            HasKey(x => new { x.ServiceId, x.CIId });
            Property(x => x.ServiceId).HasColumnName("FL_INT_SERVICE_ID");
            Property(x => x.CIId).HasColumnName("FL_INT_CI_ID");
        }
    }
}
