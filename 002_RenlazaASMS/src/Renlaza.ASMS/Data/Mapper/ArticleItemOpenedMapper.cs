/*
 * Maps an open item-to-article link for Entity Framework. Its column names match the closed
 * mapping and only the table differs, so open and closed links are stored apart.
 */
using System.Data.Entity.ModelConfiguration;

using Renlaza.ASMS.Entities;

namespace Renlaza.ASMS.Data.Mapper
{
    internal class ArticleItemOpenedMapper : EntityTypeConfiguration<ArticleItemOpenedInfo>
    {
        public ArticleItemOpenedMapper(string schema)
        {
            ToTable("QUAMELIO_ITEM_ARTICLE", schema);

            // Two links with equal parent, child and relation type count as the same entity under
            // this key.
            HasKey(x => new { x.ParentId, x.ChildId, x.TypeId });

            Property(x => x.ParentId).HasColumnName("ITEM_ID");
            Property(x => x.ChildId).HasColumnName("ARTICLE_ID");
            Property(x => x.TypeId).HasColumnName("RELATION_TYPE_ID");
            Property(x => x.UserId).HasColumnName("AUTHOR_ID");
            Property(x => x.Created).HasColumnName("CREATED_DATE");
        }
    }
}
