/*
 * Maps a banner entity to its table in the schema the caller passes in. It has a single-column key
 * and renames each property to its column.
 */
using System.Data.Entity.ModelConfiguration;

using Renlaza.ASMS.Entities;

namespace Renlaza.ASMS.Data.Mapper
{
    internal class BannerMapper : EntityTypeConfiguration<BannerInfo>
    {
        public BannerMapper(string schema)
        {
            ToTable("ASMS_BANNER", schema);

            HasKey(x => x.Id);

            Property(x => x.Id).HasColumnName("FL_INT_ID");
            Property(x => x.Name).HasColumnName("NAME");
            Property(x => x.Description).HasColumnName("DESCRIPTION");
            // The property and column names differ, so raw SQL that filters on active banners must
            // use the STATE column.
            Property(x => x.Active).HasColumnName("STATE");
            Property(x => x.Text).HasColumnName("FL_STR_BANNER_TEXT");
            Property(x => x.ProjectId).HasColumnName("FL_INT_PROJECT_ID");
        }
    }
}
