/*
 * Maps service-process links to QUAMELIO_SERVICE_BPROCESS in the given schema. It uses the same
 * key and column layout as the closed-link mapper and differs only in the table.
 */
using System.Data.Entity.ModelConfiguration;
using Renlaza.ASMS.Entities;

namespace Renlaza.ASMS.Data.Mapper
{
    /// <summary>
    /// Clase ServiceProcessOpenedMapper
    /// </summary>
    internal class ServiceProcessOpenedMapper : EntityTypeConfiguration<ServiceProcessOpenedInfo>
    {
        /// <summary>
        /// Constructor ServiceProcessOpenedMapper
        /// </summary>
        /// <param name="schema">
        /// Esquema de base de datos a usar
        /// </param>
        public ServiceProcessOpenedMapper(string schema)
        {
            ToTable("QUAMELIO_SERVICE_BPROCESS", schema);
            // The key order ParentId, ChildId, TypeId matches the closed mapper, giving one row
            // per service, process and relation type.
            HasKey(serviceProcessOpened => new { serviceProcessOpened.ParentId, serviceProcessOpened.ChildId, serviceProcessOpened.TypeId });
            Property(serviceProcessOpened => serviceProcessOpened.ParentId)
                .HasColumnName("SERVICE_ID");
            Property(serviceProcessOpened => serviceProcessOpened.ChildId)
                .HasColumnName("BPROCESS_ID");
            Property(serviceProcessOpened => serviceProcessOpened.TypeId)
                .HasColumnName("RELATION_TYPE_ID");
            // UserId and Created are ordinary columns outside the key, so they can be updated on a
            // tracked entity.
            Property(serviceProcessOpened => serviceProcessOpened.UserId)
                .HasColumnName("AUTHOR_ID");
            Property(serviceProcessOpened => serviceProcessOpened.Created)
                .HasColumnName("CREATED_DATE");
        }
    }
}
