/*
 * Maps FavoriteInfo onto ASS_FAVORITE, whose only two columns form the key, so a row records
 * nothing beyond the user and article pair.
 */
using Renlaza.ASS.Entities;
using System.Data.Entity.ModelConfiguration;

namespace Renlaza.ASS.Data.Mapper
{
    /// <summary>
    /// Mapper para la entidad FavoriteInfo
    /// </summary>
    internal class FavoriteMapper : EntityTypeConfiguration<FavoriteInfo>
    {
        public FavoriteMapper(string schema)
        {
            ToTable("ASS_FAVORITE", schema);
            // Because the user and article pair is the key, the same pair cannot be tracked twice
            // in one context.
            HasKey(x => new { x.UserId, x.ArticleId });

            ///MAPEOS
            Property(x => x.UserId).HasColumnName("FAVO_USER_ID");
            Property(x => x.ArticleId).HasColumnName("FAVO_ARTICLE_ID");
        }
    }
}
