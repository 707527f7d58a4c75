/*
 * Maps the wizard user entity to ASMS_WIZARD_USER in the caller's schema, including start and end
 * dates and an active flag.
 */
using Renlaza.ASMS.Entities;
using System.Data.Entity.ModelConfiguration;

namespace Renlaza.ASMS.Data.Mapper
{
    internal class WizardUserMapper : EntityTypeConfiguration<WizardUserInfo>
    {
        public WizardUserMapper(string schema)
        {
            this.ToTable("ASMS_WIZARD_USER", schema);

            // Keyed by Id only, so one user can hold several rows for the same wizard.
            this.HasKey(x => x.Id);
            this.Property(x => x.Id).HasColumnName("ID");
            this.Property(x => x.WizardId).HasColumnName("WIZARD_ID");
            this.Property(x => x.UserId).HasColumnName("USER_ID");
            // TourId reads CURRENT_TOUR_ID, the tour recorded for this user in the wizard, not a
            // tour list.
            this.Property(x => x.TourId).HasColumnName("CURRENT_TOUR_ID");
            this.Property(x => x.StartDate).HasColumnName("START_DATE");
            this.Property(x => x.EndDate).HasColumnName("END_DATE");
            this.Property(x => x.isActive).HasColumnName("IS_ACTIVE");
        }
    }
}
