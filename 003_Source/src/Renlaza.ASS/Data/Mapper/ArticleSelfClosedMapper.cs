/*
 * Maps ArticleSelfClosedInfo onto ASS_ARTICLE_SELF_CLOSED in the given schema. It uses the same
 * column names as the ASS_ARTICLE_SELF mapping, so only the table differs.
 */
using Renlaza.ASS.Entities;
using System.Data.Entity.ModelConfiguration;

namespace Renlaza.ASS.Data.Mapper
{
    /// <summary>
    /// Mapper para la entidad ArticleSelfClosedInfo
    /// </summary>
    internal class ArticleSelfClosedMapper : EntityTypeConfiguration<ArticleSelfClosedInfo>
    {
        public ArticleSelfClosedMapper(string schema)
        {
            ToTable("ASS_ARTICLE_SELF_CLOSED", schema);
            // The key combines parent, child and relation type. One pair of articles can therefore
            // hold one row per relation type, and a repeat of all three is the same entity.
            HasKey(x => new { x.ParentId, x.ChildId, x.TypeId });

            ///MAPEOS
            Property(x => x.ParentId).HasColumnName("ARSE_ARTICLE_PARENT");
            Property(x => x.ChildId).HasColumnName("ARSE_ARTICLE_CHILD");
            Property(x => x.TypeId).HasColumnName("RELATION_TYPE_ID");
            Property(x => x.UserId).HasColumnName("AUTHOR_ID");
            Property(x => x.Created).HasColumnName("CREATED_DATE");
        }
    }
}
