/*
 * Maps the SLA entity onto the QUAMELIO_SLA table in the caller's schema, giving each persisted
 * property its column name and keeping the others out of the table mapping. The constructor only
 * records configuration and does not touch the database.
 */
using Renlaza.QUAMELIO.Entities;
using System.Data.Entity.ModelConfiguration;

namespace Renlaza.QUAMELIO.Data.Mapper
{
    internal class SlaOpenedMapper : EntityTypeConfiguration<SlaOpenedInfo>
    {
        public SlaOpenedMapper(string schema)
        {
            ToTable("QUAMELIO_SLA", schema);
            // Single-column key: Id is stored in SLA_ID, the same column name the company, user
            // and metric tables also carry.
            HasKey(x => x.Id);

            Property(x => x.Id).HasColumnName("SLA_ID");
            Property(x => x.Name).HasColumnName("NAME");
            Property(x => x.Description).HasColumnName("DESCRIPCION");
            Property(x => x.StateId).HasColumnName("FL_INT_SLASTATE");
            Property(x => x.ReasonId).HasColumnName("REASON_ID");
            Property(x => x.ContractType).HasColumnName("CONTRACT_TYPE");
            Property(x => x.ProjectId).HasColumnName("PROJ_ID");
            Property(x => x.FinishDate).HasColumnName("DATE_FINISH");
            Property(x => x.StartDate).HasColumnName("DATE_START");
            Property(x => x.ReviewDate).HasColumnName("SLA_DATE_REVIEW");
            // Finish and review each get an alarm flag, a limit in days, a schedule flag and a
            // template id, held in parallel columns.
            Property(x => x.FinishHasAlarm).HasColumnName("FL_INT_FINISH_HAS_ALARM");
            Property(x => x.FinishLimitDays).HasColumnName("FL_INT_FINISH_LIMITDAYS");
            Property(x => x.ReviewHasAlarm).HasColumnName("FL_INT_REVIEW_HAS_ALARM");
            Property(x => x.ReviewLimitDays).HasColumnName("FL_INT_REVIEW_LIMITDAYS");
            Property(x => x.FinishScheduleFlag).HasColumnName("FINISH_SCHEDULE_FLAG");
            Property(x => x.FinishTemplateId).HasColumnName("FINISH_TEMPLATE_ID");
            Property(x => x.ReviewScheduleFlag).HasColumnName("REVIEW_SCHEDULE_FLAG");
            Property(x => x.ReviewTemplateId).HasColumnName("REVIEW_TEMPLATE_ID");
            Property(x => x.OpenedDate).HasColumnName("SLA_DATE_OPEN");
            Property(x => x.ModifiedDate).HasColumnName("SLA_MODIFIED_DATE");
            Property(x => x.ModifierId).HasColumnName("SLA_MODIFIER_ID");
            // The previous state is stored beside the current StateId, so both are read and saved
            // together.
            Property(x => x.PreviousStateId).HasColumnName("PREVIOUS_STATUS_ID");
            Property(x => x.ClosedDate).HasColumnName("SLA_DATE_CLOSE");
            Property(x => x.CalendarId).HasColumnName("CALENDAR_ID");

            // These properties get no column, so EF leaves them untouched on load and save;
            // dropping an Ignore would add that property to the model and make EF look for a
            // matching column.
            Ignore(x => x.StateName);
            Ignore(x => x.StringStatusColor);
            Ignore(x => x.StatusColor);
            Ignore(x => x.isClosed);
            Ignore(x => x.FinalStatus);
            Ignore(x => x.ReasonName);
            Ignore(x => x.Fields);
            Ignore(x => x.Additionals);
            Ignore(x => x.CalendarName);
        }
    }
}
