/*
 * Maps closed service group entries to QUAMELIO_SERVICE_GROUP_CLOSED in the given schema, where
 * each row is identified only by its group, service and profile ids.
 */
using System.Data.Entity.ModelConfiguration;
using Renlaza.ASMS.Entities;

namespace Renlaza.ASMS.Data.Mapper
{
    /// <summary>
    /// Clase ServiceGroupClosedMapper
    /// </summary>
    internal class ServiceGroupClosedMapper : EntityTypeConfiguration<ServiceGroupClosedInfo>
    {
        /// <summary>
        /// Constructor ServiceGroupClosedMapper
        /// </summary>
        /// <param name="schema">
        /// Esquema de base de datos a usar
        /// </param>
        public ServiceGroupClosedMapper(string schema)
        {
            ToTable("QUAMELIO_SERVICE_GROUP_CLOSED", schema);
            // All three mapped properties form the key, so EF tracks at most one entity per group,
            // service and profile combination, and none of the three can be changed on a tracked
            // entity.
            HasKey(serviceGroupClosed => new { serviceGroupClosed.GroupId, serviceGroupClosed.ServiceId, serviceGroupClosed.ProfileId });
            Property(serviceGroupClosed => serviceGroupClosed.GroupId)
                .HasColumnName("GRP_ID");
            Property(serviceGroupClosed => serviceGroupClosed.ServiceId)
                .HasColumnName("FL_INT_SERVICE_ID");
            Property(serviceGroupClosed => serviceGroupClosed.ProfileId)
                .HasColumnName("PROFILE_ID");
        }
    }
}
