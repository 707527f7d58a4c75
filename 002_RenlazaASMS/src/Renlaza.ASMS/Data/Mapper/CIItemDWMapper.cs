/*
 * Maps the entity linking an item to a CI onto QUAMELIO_ITEM_CI_DW in the caller's schema, giving
 * each property its column name.
 */
using Renlaza.ASMS.Entities;
using System.Data.Entity.ModelConfiguration;

namespace Renlaza.ASMS.Data.Mapper
{
    internal class CIItemDWMapper : EntityTypeConfiguration<CIItemDWInfo>
    {
        public CIItemDWMapper(string schema)
        {
            ToTable("QUAMELIO_ITEM_CI_DW", schema);

            // Because CREATED_DATE is in the key, repeating an item, CI and relation type under a
            // new date adds a row rather than clashing with an existing one.
            HasKey(x => new { x.ParentId, x.ChildId, x.TypeId, x.Created });

            Property(x => x.ParentId).HasColumnName("ITEM_ID");
            // ChildId here is the CI, whereas in the CI and article mapping the CI is the parent.
            Property(x => x.ChildId).HasColumnName("CI_ID");
            Property(x => x.TypeId).HasColumnName("RELATION_TYPE_ID");
            Property(x => x.UserId).HasColumnName("AUTHOR_ID");
            Property(x => x.Created).HasColumnName("CREATED_DATE");
            Property(x => x.SourceName).HasColumnName("RELATION_SOURCE_NAME");
            Property(x => x.TargetName).HasColumnName("RELATION_TARGET_NAME");
            Property(x => x.UserName).HasColumnName("AUTHOR_NAME");
        }
    }
}
