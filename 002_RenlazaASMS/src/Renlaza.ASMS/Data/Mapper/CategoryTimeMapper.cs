/*
 * Maps a category-to-time association keyed by the category and time ids. Type is a plain
 * attribute here, so it cannot tell apart two rows for the same pair.
 */
using System.Data.Entity.ModelConfiguration;

using Renlaza.ASMS.Entities;

namespace Renlaza.ASMS.Data.Mapper
{
    internal class CategoryTimeMapper : EntityTypeConfiguration<CategoryTimeInfo>
    {
        public CategoryTimeMapper(string schema)
        {
            ToTable("QUAMELIO_CATEGORY_TIME", schema);

            HasKey(x => new { x.CategoryId, x.TimeId });

            Property(x => x.CategoryId).HasColumnName("CATEGORY_ID");
            Property(x => x.TimeId).HasColumnName("TIME_ID");
            Property(x => x.Type).HasColumnName("TYPE");
        }
    }
}
