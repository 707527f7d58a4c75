/*
 * Maps HitInfo onto ASS_HIT in the given schema.
 */
using Renlaza.ASS.Entities;
using System.Data.Entity.ModelConfiguration;

namespace Renlaza.ASS.Data.Mapper
{
    /// <summary>
    /// Mapper para la entidad HitInfo
    /// </summary>
    internal class HitMapper : EntityTypeConfiguration<HitInfo>
    {
        public HitMapper(string schema)
        {
            ToTable("ASS_HIT", schema);
            // The creation time is part of the key, so one user can record many hits on one
            // article as long as their timestamps differ. Two hits with the same instant, article
            // and user collide.
            HasKey(x => new { x.Created, x.ArticleId, x.UserId });

            ///MAPEOS
            Property(x => x.Created).HasColumnName("FL_DATE_HIT_CREATED");
            Property(x => x.ArticleId).HasColumnName("FL_INT_SOLUTION_ID");
            Property(x => x.UserId).HasColumnName("FL_INT_USER_ID");
        }
    }
}
