/*
 * Maps service relation rows onto QUAMELIO_SERVICE_SELF_DW in the given schema for Entity
 * Framework, and names each column explicitly.
 */
using Renlaza.QUAMELIO.Entities;
using System.Data.Entity.ModelConfiguration;

namespace Renlaza.QUAMELIO.Data.Mapper
{
    class ServiceSelfDWMapper : EntityTypeConfiguration<ServiceSelfDWInfo>
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public ServiceSelfDWMapper(string schema)
        {
            ToTable("QUAMELIO_SERVICE_SELF_DW", schema);
            // Created is part of the key, so rows that share a parent, child and relation type can
            // coexist when their creation dates differ, and EF uses this key order for Find.
            HasKey(x => new { x.ParentId, x.ChildId, x.TypeId, x.Created });
            Property(x => x.ParentId).HasColumnName("PARENT_ID");
            Property(x => x.ChildId).HasColumnName("CHILD_ID");
            Property(x => x.TypeId).HasColumnName("RELATION_TYPE_ID");
            Property(x => x.UserId).HasColumnName("AUTHOR_ID");
            Property(x => x.Created).HasColumnName("CREATED_DATE");
            Property(x => x.SourceName).HasColumnName("RELATION_SOURCE_NAME");
            Property(x => x.TargetName).HasColumnName("RELATION_TARGET_NAME");
            Property(x => x.UserName).HasColumnName("AUTHOR_NAME");
        }
    }
}
