/*
 * Maps the service entity to QUAMELIO_SERVICE_DW in the caller's schema, in three groups: stored
 * identifiers and dates, display names and the state color read from name columns, and properties
 * excluded from mapping. Because the key joins Id with ModifiedDate, one service can have several
 * rows, one per modification date, and Entity Framework tracks each row as a separate entity.
 * Ignored properties are neither read nor written, so a query leaves them with only what the
 * entity's own initialization gives them.
 */
using System;

namespace Renlaza.QUAMELIO.Data.Mapper
{
    using System.Data.Entity.ModelConfiguration;

    using Renlaza.QUAMELIO.Entities;

    /// <summary>
    /// Representa un servicio de QUAMELIO.
    /// </summary>
    internal class ServiceDWMapper : EntityTypeConfiguration<ServiceDWInfo>
    {
        /// <summary>
        /// Inicializa pla clase <see cref="ServiceDWMapper"/>
        /// </summary>
        /// <param name="schema">Nombre del esquema</param>
        public ServiceDWMapper(string schema)
        {
            this.ToTable("QUAMELIO_SERVICE_DW", schema);
            // A lookup by key needs both values, since Id alone may match several rows.
            this.HasKey(x => new { x.Id, x.ModifiedDate });

            this.Property(x => x.Id).HasColumnName("ID");
            this.Property(x => x.Name).HasColumnName("NAME");
            this.Property(x => x.Description).HasColumnName("DESCRIPTION");
            this.Property(x => x.ProjectId).HasColumnName("PROJECT_ID");
            this.Property(x => x.AuthorId).HasColumnName("AUTHOR_ID");
            this.Property(x => x.GroupId).HasColumnName("GROUP_ID");
            this.Property(x => x.SlaId).HasColumnName("SLA_ID");
            this.Property(x => x.UcId).HasColumnName("UC_ID");
            this.Property(x => x.OlaId).HasColumnName("OLA_ID");
            this.Property(x => x.ImpactId).HasColumnName("IMPACT_ID");
            this.Property(x => x.ResponsibleId).HasColumnName("RESPONSIBLE_ID");
            this.Property(x => x.StateId).HasColumnName("STATE_ID");
            this.Property(x => x.ReasonId).HasColumnName("REASON_ID");
            this.Property(x => x.Type).HasColumnName("TYPE_ID");
            // Precision 6 keeps fractional seconds to the microsecond; for ModifiedDate this also
            // matters because the value is part of the key and must compare equal to what is
            // stored.
            this.Property(x => x.OpenedDate).HasColumnName("OPENED_DATE").HasPrecision(6);
            this.Property(x => x.CostCenterId).HasColumnName("COST_CENTER_ID");
            this.Property(x => x.IncomeCenterId).HasColumnName("INCOME_CENTER_ID");
            this.Property(x => x.ModifiedDate).HasColumnName("MODIFIED_DATE").HasPrecision(6);
            this.Property(x => x.ModifierId).HasColumnName("MODIFIER_ID");
            this.Property(x => x.ClosedDate).HasColumnName("CLOSED_DATE").HasPrecision(6);
            this.Property(x => x.PreviousStateId).HasColumnName("PREVIOUS_STATE_ID");
            this.Property(x => x.Stage).HasColumnName("STAGE_ID");

            // These columns carry names alongside the ids above, so a single query returns both as
            // plain values on the same entity.
            this.Property(x => x.StateName).HasColumnName("STATE_NAME");
            this.Property(x => x.StringStatusColor).HasColumnName("STATE_COLOR");
            this.Property(x => x.ImpactName).HasColumnName("IMPACT_NAME");
            this.Property(x => x.ResponsibleName).HasColumnName("RESPONSIBLE_NAME");
            this.Property(x => x.ReasonName).HasColumnName("REASON_NAME");
            this.Property(x => x.GroupName).HasColumnName("GROUP_NAME");
            this.Property(x => x.SlaName).HasColumnName("SLA_NAME");
            this.Property(x => x.UcName).HasColumnName("UC_NAME");
            this.Property(x => x.OlaName).HasColumnName("OLA_NAME");
            this.Property(x => x.AuthorName).HasColumnName("AUTHOR_NAME");
            this.Property(x => x.ModifierName).HasColumnName("MODIFIER_NAME");
            this.Property(x => x.ProjectName).HasColumnName("PROJECT_NAME");
            this.Property(x => x.TypeName).HasColumnName("TYPE_NAME");
            this.Property(x => x.StageName).HasColumnName("STAGE_NAME");

            this.Property(x => x.FinalStatus).HasColumnName("STATE_FINAL");
            this.Property(x => x.Note).HasColumnName("NOTE");

            // Only the string color from STATE_COLOR is loaded; StatusColor and isClosed get no
            // column values.
            this.Ignore(x => x.StatusColor);
            this.Ignore(x => x.isClosed);

            // Collections and detail objects such as fields, metrics and stages have no columns
            // here and are not loaded with the service row.
            this.Ignore(x => x.Fields);
            this.Ignore(x => x.Metrics);
            this.Ignore(x => x.Additionals);
            this.Ignore(x => x.Stages);
            this.Ignore(x => x.Categories);
            this.Ignore(x => x.Accounting);

            this.Ignore(x => x.HasNewNote);
            this.Ignore(x => x.NoteAuthor);
            this.Ignore(x => x.NoteText);
            this.Ignore(x => x.Changes);
        }
    }
}
