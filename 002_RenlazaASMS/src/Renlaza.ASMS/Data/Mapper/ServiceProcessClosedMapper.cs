/*
 * Maps closed links between services and processes to QUAMELIO_SERVICE_BPROCESS_CLOSED in the
 * given schema, with the author and creation date beside the key columns. The opened-link mapper
 * uses the same columns on another table.
 */
using System.Data.Entity.ModelConfiguration;
using Renlaza.ASMS.Entities;

namespace Renlaza.ASMS.Data.Mapper
{
    /// <summary>
    /// Clase ServiceProcessClosedMapper
    /// </summary>
    internal class ServiceProcessClosedMapper : EntityTypeConfiguration<ServiceProcessClosedInfo>
    {
        /// <summary>
        /// Constructor ServiceProcessClosedMapper
        /// </summary>
        /// <param name="schema">
        /// Esquema de base de datos a usar
        /// </param>
        public ServiceProcessClosedMapper(string schema)
        {
            ToTable("QUAMELIO_SERVICE_BPROCESS_CLOSED", schema);
            // The key includes TypeId, so a service and process pair may appear once per relation
            // type.
            HasKey(serviceProcessClosed => new { serviceProcessClosed.ParentId, serviceProcessClosed.ChildId, serviceProcessClosed.TypeId });
            // ParentId holds the service id and ChildId holds the process id.
            Property(serviceProcessClosed => serviceProcessClosed.ParentId)
                .HasColumnName("SERVICE_ID");
            Property(serviceProcessClosed => serviceProcessClosed.ChildId)
                .HasColumnName("BPROCESS_ID");
            Property(serviceProcessClosed => serviceProcessClosed.TypeId)
                .HasColumnName("RELATION_TYPE_ID");
            Property(serviceProcessClosed => serviceProcessClosed.UserId)
                .HasColumnName("AUTHOR_ID");
            Property(serviceProcessClosed => serviceProcessClosed.Created)
                .HasColumnName("CREATED_DATE");
        }
    }
}
