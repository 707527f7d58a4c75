/*
 * Maps a category-to-field association whose key pairs the two ids, so each field appears at most
 * once per category. A Type column is stored alongside the key.
 */
using System.Data.Entity.ModelConfiguration;
using Renlaza.ASMS.Entities;

namespace Renlaza.ASMS.Data.Mapper
{
    internal class CategoryFieldMapper : EntityTypeConfiguration<CategoryFieldInfo>
    {
        public CategoryFieldMapper(string schema)
        {
            ToTable("QUAMELIO_CATEGORY_FIELD", schema);

            HasKey(x => new { x.CategoryId, x.FieldId });

            Property(x => x.CategoryId).HasColumnName("CATEGORY_ID");
            Property(x => x.FieldId).HasColumnName("FIELD_ID");
            Property(x => x.Type).HasColumnName("TYPE");
        }
    }
}
