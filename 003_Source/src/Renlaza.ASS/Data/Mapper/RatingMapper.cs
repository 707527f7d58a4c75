/*
 * Maps RatingInfo onto ASS_RATING in the given schema.
 */
using Renlaza.ASS.Entities;
using System.Data.Entity.ModelConfiguration;

namespace Renlaza.ASS.Data.Mapper
{
    /// <summary>
    /// Mapper para la entidad Rating
    /// </summary>
    internal class RatingMapper : EntityTypeConfiguration<RatingInfo>
    {
        public RatingMapper(string schema)
        {
            ToTable("ASS_RATING", schema);
            // Only article and user form the key; Created is left out, unlike in HitMapper. A
            // second rating by the same user on the same article therefore has the same identity
            // as the first.
            HasKey(x => new { x.ArticleId, x.UserId });

            ///MAPEOS
            Property(x => x.Created).HasColumnName("FL_DATE_RATING_CREATED");
            Property(x => x.Value).HasColumnName("FL_INT_RATING");
            Property(x => x.ArticleId).HasColumnName("FL_INT_SOLUTION_ID");
            Property(x => x.UserId).HasColumnName("FL_INT_USER_ID");
            Property(x => x.Comment).HasColumnName("FL_STR_RATING_COMMENT");
        }
    }
}
