/*
 * Maps tours and their steps onto ASMS_TOUR and ASMS_TOUR_STEP in the given schema. A step points
 * to its tour only through the TOUR_ID column. No relationship between the two entities is
 * configured in these mappings.
 */
using System.Data.Entity.ModelConfiguration;
using Renlaza.ASMS.Entities;

namespace Renlaza.ASMS.Data.Mapper
{
    internal class TourMapper : EntityTypeConfiguration<TourInfo>
    {
        public TourMapper(string schema)
        {
            ToTable("ASMS_TOUR", schema);
            HasKey(x => x.Id);
            Property(x => x.Id).HasColumnName("ID");
            Property(x => x.Name).HasColumnName("NAME");
            Property(x => x.Description).HasColumnName("DESCRIPTION");
            Property(x => x.isActive).HasColumnName("IS_ACTIVE");
            Property(x => x.Page).HasColumnName("PAGE");
            // Order is not persisted for tours. Ordering is stored per step in STEP_ORDER.
            Ignore(x => x.Order);
        }
    }

    /// <summary>
    /// Maps TourStepInfo to its table. Step order, selectors, event data and button flags each get
    /// their own column.
    /// </summary>
    internal class TourStepMapper : EntityTypeConfiguration<TourStepInfo>
    {
        public TourStepMapper(string schema)
        {
            ToTable("ASMS_TOUR_STEP", schema);
            HasKey(x => x.Id);
            Property(x => x.Id).HasColumnName("ID");
            Property(x => x.TourId).HasColumnName("TOUR_ID");
            Property(x => x.Name).HasColumnName("NAME");
            Property(x => x.Order).HasColumnName("STEP_ORDER");
            Property(x => x.selector).HasColumnName("SELECTOR");
            Property(x => x.description).HasColumnName("DESCRIPTION");
            Property(x => x.keyCode).HasColumnName("KEYCODE");
            Property(x => x.event_selector).HasColumnName("EVENT_SELECTOR");
            Property(x => x.event_type).HasColumnName("EVENT_TYPE");
            // The @ prefix lets the C# keyword event serve as the property name.
            Property(x => x.@event).HasColumnName("EVENT");
            // The three button flags map to NEXT_BUTTON, PREVIOUS_BUTTON and FINISH_BUTTON. Note
            // that showSkip is stored in FINISH_BUTTON.
            Property(x => x.showNext).HasColumnName("NEXT_BUTTON");
            Property(x => x.showBack).HasColumnName("PREVIOUS_BUTTON");
            Property(x => x.showSkip).HasColumnName("FINISH_BUTTON");
            // These button objects and the step's Page are kept out of the model, so they are
            // never loaded or saved. Only the tour table carries a PAGE column.
            Ignore(x => x.nextButton);
            Ignore(x => x.skipButton);
            Ignore(x => x.backButton);
            Ignore(x => x.Page);
        }
    }
}
