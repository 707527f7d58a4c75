/*
 * Maps a category's per-type settings in the schema the caller passes in, linking each category
 * and type pair to a model id and a cost model id.
 */
using System.Data.Entity.ModelConfiguration;
using Renlaza.ASMS.Entities;

namespace Renlaza.ASMS.Data.Mapper
{
    internal class CategoryTypeMapper : EntityTypeConfiguration<CategoryTypeInfo>
    {
        public CategoryTypeMapper(string schema)
        {
            ToTable("QUAMELIO_CATEGORY_TYPE", schema);

            // Unlike the field and time mappings, Type is part of this key, so one category can
            // hold one row per type.
            HasKey(x => new { x.CategoryId, x.Type });

            Property(x => x.CategoryId).HasColumnName("CATY_CATEGORY_ID");
            Property(x => x.Type).HasColumnName("CATY_TYPE_REC_ID");
            Property(x => x.ModelId).HasColumnName("CATY_MODEL_ID");
            Property(x => x.CostModelId).HasColumnName("COST_MODEL_ID");
        }
    }
}
