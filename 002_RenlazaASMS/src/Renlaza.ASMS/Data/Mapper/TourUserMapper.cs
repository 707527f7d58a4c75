/*
 * Maps the tour user entity to ASMS_TOUR_USER in the caller's schema, naming the Id, tour and
 * wizard columns.
 */
using Renlaza.ASMS.Entities;
using System.Data.Entity.ModelConfiguration;

namespace Renlaza.ASMS.Data.Mapper
{
    internal class TourUserMapper : EntityTypeConfiguration<TourUserInfo>
    {
        public TourUserMapper(string schema)
        {
            this.ToTable("ASMS_TOUR_USER", schema);

            // The key is Id alone, so the same tour and wizard pair may appear in several rows.
            this.HasKey(x => x.Id);
            this.Property(x => x.Id).HasColumnName("ID");
            this.Property(x => x.TourId).HasColumnName("TOUR_ID");
            this.Property(x => x.WizardId).HasColumnName("WIZARD_ID");
        }
    }
}
