/*
 * Maps parent and child relations onto QUAMELIO_SERVICE_SELF_CLOSED in the caller's schema,
 * recording the relation type, author and creation date for each pair.
 */
using System.Data.Entity.ModelConfiguration;

namespace Renlaza.QUAMELIO.Data.Mapper
{
    using Renlaza.QUAMELIO.Entities;

    /// <summary>
    /// Represents a item self closed.
    /// </summary>
    internal class ServiceSelfClosedMapper : EntityTypeConfiguration<ServiceSelfClosedInfo>
    {
        public ServiceSelfClosedMapper(string schema)
        {
            ToTable("QUAMELIO_SERVICE_SELF_CLOSED", schema);
            // ParentId comes first in the composite key, so Find takes the parent id before the
            // child id.
            HasKey(x => new { x.ParentId, x.ChildId });
            Property(x => x.ParentId).HasColumnName("PARENT_ID");
            Property(x => x.ChildId).HasColumnName("CHILD_ID");
            Property(x => x.TypeId).HasColumnName("RELATION_TYPE_ID");
            Property(x => x.UserId).HasColumnName("AUTHOR_ID");
            Property(x => x.Created).HasColumnName("CREATED_DATE");
        }
    }
}
