/*
 * Maps the entity linking a wizard to a tour onto ASMS_WIZARD_TOUR in the caller's schema.
 */
using Renlaza.ASMS.Entities;
using System.Data.Entity.ModelConfiguration;

namespace Renlaza.ASMS.Data.Mapper
{
    internal class WizardTourMapper : EntityTypeConfiguration<WizardTourInfo>
    {
        public WizardTourMapper(string schema)
        {
            this.ToTable("ASMS_WIZARD_TOUR", schema);
            // The composite key lets a tour appear at most once in a given wizard.
            this.HasKey(x => new { x.WizardId, x.TourId });
            this.Property(x => x.WizardId).HasColumnName("WIZARD_ID");
            this.Property(x => x.TourId).HasColumnName("TOUR_ID");
            // Order is stored as STEP_ORDER.
            this.Property(x => x.Order).HasColumnName("STEP_ORDER");
        }
    }
}
