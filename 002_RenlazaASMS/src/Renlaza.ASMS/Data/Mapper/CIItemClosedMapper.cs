/*
 * Maps a closed link between an item and a configuration item. It uses the same key and columns as
 * the open variant, but a separate table in the schema the caller passes in.
 */
using System.Data.Entity.ModelConfiguration;

using Renlaza.ASMS.Entities;

namespace Renlaza.ASMS.Data.Mapper
{
    internal class CIItemClosedMapper : EntityTypeConfiguration<CIItemClosedInfo>
    {
        public CIItemClosedMapper(string schema)
        {
            ToTable("QUAMELIO_ITEM_CI_CLOSED", schema);

            // The three-part key lets the same item and configuration item be linked once under
            // each relation type.
            HasKey(x => new { x.ParentId, x.ChildId, x.TypeId });

            Property(x => x.ParentId).HasColumnName("ITEM_ID");
            Property(x => x.ChildId).HasColumnName("CI_ID");
            Property(x => x.TypeId).HasColumnName("RELATION_TYPE_ID");
            Property(x => x.UserId).HasColumnName("AUTHOR_ID");
            Property(x => x.Created).HasColumnName("CREATED_DATE");
        }
    }
}
