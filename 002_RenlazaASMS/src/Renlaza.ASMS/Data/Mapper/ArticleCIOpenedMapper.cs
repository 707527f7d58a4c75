/*
 * Maps a link between a configuration item and an article for Entity Framework, placing its table
 * in the schema the caller passes in and giving each property its column name.
 */
using System.Data.Entity.ModelConfiguration;

using Renlaza.ASMS.Entities;

namespace Renlaza.ASMS.Data.Mapper
{
    internal class ArticleCIOpenedMapper : EntityTypeConfiguration<ArticleCIOpenedInfo>
    {
        public ArticleCIOpenedMapper(string schema)
        {
            ToTable("ASS_CI_ARTICLE", schema);

            // The key spans all three ids, so one parent and child pair can be stored once per
            // relation type.
            HasKey(x => new { x.ParentId, x.ChildId, x.TypeId });

            Property(x => x.ParentId).HasColumnName("CIAR_CI_ID");
            Property(x => x.ChildId).HasColumnName("CIAR_ARTICLE_ID");
            Property(x => x.TypeId).HasColumnName("RELATION_TYPE_ID");
            Property(x => x.UserId).HasColumnName("AUTHOR_ID");
            Property(x => x.Created).HasColumnName("CREATED_DATE");
        }
    }
}
