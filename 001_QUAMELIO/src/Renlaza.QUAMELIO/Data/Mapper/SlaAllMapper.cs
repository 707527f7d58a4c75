/*
 * Maps the SLA entity onto V_QUAMELIO_SLA_ALL in the caller's schema; Entity Framework handles the
 * name as it would a table, keyed by SLA_ID. Columns cover the agreement's state, dates, alarm
 * settings for finish and review, and the calendar id, plus state and reason names and the state
 * color. Fields, additional data, the final-status flag and the calendar name are excluded, so
 * queries leave them unset.
 */
namespace Renlaza.QUAMELIO.Data.Mapper
{
    using System.Data.Entity.ModelConfiguration;

    using Renlaza.QUAMELIO.Entities;
    using Renlaza.ASMS.Entities;
    
    /// <summary>
    /// Representa un <see cref="SlaAllMapper"/>, para mapear la vista 
    /// V_QUAMELIO_SLA_ALL
    /// </summary>
    internal class SlaAllMapper : EntityTypeConfiguration<SlaAllInfo>
    {
        /// <summary>
        /// Inicializa pla clase <see cref="SlaAllMapper"/>
        /// </summary>
        /// <param name="schema">Esquema</param>
        public SlaAllMapper(string schema)
        {
            this.ToTable("V_QUAMELIO_SLA_ALL", schema);
            // With Id as the only key, each SLA_ID must identify one row of the view for entity
            // tracking to stay consistent.
            this.HasKey(x => x.Id);

            this.Property(x => x.Id).HasColumnName("SLA_ID");
            this.Property(x => x.Name).HasColumnName("NAME");
            this.Property(x => x.Description).HasColumnName("DESCRIPCION");
            this.Property(x => x.StateId).HasColumnName("FL_INT_SLASTATE");
            this.Property(x => x.ReasonId).HasColumnName("REASON_ID");
            this.Property(x => x.ContractType).HasColumnName("CONTRACT_TYPE");
            this.Property(x => x.ProjectId).HasColumnName("PROJ_ID");
            this.Property(x => x.FinishDate).HasColumnName("DATE_FINISH");
            this.Property(x => x.StartDate).HasColumnName("DATE_START");
            this.Property(x => x.ReviewDate).HasColumnName("SLA_DATE_REVIEW");
            // Finish and review each have their own alarm flag, limit in days, schedule flag and
            // template id, mapped as parallel sets of columns.
            this.Property(x => x.FinishHasAlarm).HasColumnName("FL_INT_FINISH_HAS_ALARM");
            this.Property(x => x.FinishLimitDays).HasColumnName("FL_INT_FINISH_LIMITDAYS");
            this.Property(x => x.ReviewHasAlarm).HasColumnName("FL_INT_REVIEW_HAS_ALARM");
            this.Property(x => x.ReviewLimitDays).HasColumnName("FL_INT_REVIEW_LIMITDAYS");
            this.Property(x => x.FinishScheduleFlag).HasColumnName("FINISH_SCHEDULE_FLAG");
            this.Property(x => x.FinishTemplateId).HasColumnName("FINISH_TEMPLATE_ID");
            this.Property(x => x.ReviewScheduleFlag).HasColumnName("REVIEW_SCHEDULE_FLAG");
            this.Property(x => x.ReviewTemplateId).HasColumnName("REVIEW_TEMPLATE_ID");
            this.Property(x => x.OpenedDate).HasColumnName("SLA_DATE_OPEN");
            this.Property(x => x.ModifiedDate).HasColumnName("SLA_MODIFIED_DATE");
            this.Property(x => x.ModifierId).HasColumnName("SLA_MODIFIER_ID");
            this.Property(x => x.PreviousStateId).HasColumnName("PREVIOUS_STATUS_ID");
            this.Property(x => x.ClosedDate).HasColumnName("SLA_DATE_CLOSE");

            this.Property(x => x.StateName).HasColumnName("STATE_NAME");
            this.Property(x => x.StringStatusColor).HasColumnName("STATE_COLOR");
            this.Property(x => x.ReasonName).HasColumnName("REASON_NAME");

            this.Property(x => x.CalendarId).HasColumnName("CALENDAR_ID");

            // FinalStatus is excluded here, unlike in the service mapping, where it is read from
            // STATE_FINAL.
            this.Ignore(x => x.StatusColor);
            this.Ignore(x => x.isClosed);
            this.Ignore(x => x.FinalStatus);

            this.Ignore(x => x.Fields);
            this.Ignore(x => x.Additionals);

            // Only CalendarId is read from the view; CalendarName gets no column value.
            this.Ignore(x => x.CalendarName);
        }
    }
}
