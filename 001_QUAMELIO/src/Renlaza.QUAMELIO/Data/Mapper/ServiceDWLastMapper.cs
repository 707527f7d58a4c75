/*
 * Maps ServiceDWLastInfo onto the QUAMELIO_SERVICE_DW_LAST table in the caller's schema for Entity
 * Framework. The table holds the ids of related records and, next to them, their names, such as
 * state, impact, group and SLA. Properties with no column are excluded with Ignore, and Id is
 * supplied by the caller rather than generated by the database.
 */
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.ModelConfiguration;
using Renlaza.QUAMELIO.Entities;

namespace Renlaza.QUAMELIO.Data.Mapper
{
    /// <summary>
    /// Clase que mapea la fila de un registro.
    /// </summary>
    class ServiceDWLastMapper : EntityTypeConfiguration<ServiceDWLastInfo>
    {
        /// <summary>
        /// The schema argument goes to ToTable, so this one mapper class serves whichever schema
        /// the context is built for.
        /// </summary>
        public ServiceDWLastMapper(string schema)
        {
            ToTable("QUAMELIO_SERVICE_DW_LAST", schema);
            HasKey((x) => x.Id);
            // With DatabaseGeneratedOption.None, EF inserts the Id already set on the entity and
            // does not read back a generated key, so the caller must assign it before saving.
            Property(x => x.Id).HasColumnName("ID").HasDatabaseGeneratedOption(DatabaseGeneratedOption.None);
            Property(x => x.Name).HasColumnName("NAME");
            Property(x => x.Description).HasColumnName("DESCRIPTION");
            Property(x => x.ProjectId).HasColumnName("PROJECT_ID");
            Property(x => x.AuthorId).HasColumnName("AUTHOR_ID");
            Property(x => x.GroupId).HasColumnName("GROUP_ID");
            Property(x => x.SlaId).HasColumnName("SLA_ID");
            Property(x => x.UcId).HasColumnName("UC_ID");
            Property(x => x.OlaId).HasColumnName("OLA_ID");
            Property(x => x.ImpactId).HasColumnName("IMPACT_ID");
            Property(x => x.ResponsibleId).HasColumnName("RESPONSIBLE_ID");
            Property(x => x.StateId).HasColumnName("STATE_ID");
            Property(x => x.ReasonId).HasColumnName("REASON_ID");
            Property(x => x.Type).HasColumnName("TYPE_ID");
            // HasPrecision(6) keeps fractional seconds to six digits, here and on the modified and
            // closed dates below.
            Property(x => x.OpenedDate).HasColumnName("OPENED_DATE").HasPrecision(6);
            Property(x => x.CostCenterId).HasColumnName("COST_CENTER_ID");
            Property(x => x.IncomeCenterId).HasColumnName("INCOME_CENTER_ID");
            Property(x => x.ModifiedDate).HasColumnName("MODIFIED_DATE").HasPrecision(6);
            Property(x => x.ModifierId).HasColumnName("MODIFIER_ID");
            Property(x => x.ClosedDate).HasColumnName("CLOSED_DATE").HasPrecision(6);
            Property(x => x.PreviousStateId).HasColumnName("PREVIOUS_STATE_ID");
            Property(x => x.Stage).HasColumnName("STAGE_ID");
            Property(x => x.StateName).HasColumnName("STATE_NAME");
            // The colour is stored as a string in STATE_COLOR, while the StatusColor property
            // below is ignored and has no column.
            Property(x => x.StringStatusColor).HasColumnName("STATE_COLOR");
            Property(x => x.ImpactName).HasColumnName("IMPACT_NAME");
            Property(x => x.ResponsibleName).HasColumnName("RESPONSIBLE_NAME");
            Property(x => x.ReasonName).HasColumnName("REASON_NAME");
            Property(x => x.GroupName).HasColumnName("GROUP_NAME");
            Property(x => x.SlaName).HasColumnName("SLA_NAME");
            Property(x => x.UcName).HasColumnName("UC_NAME");
            Property(x => x.OlaName).HasColumnName("OLA_NAME");
            Property(x => x.AuthorName).HasColumnName("AUTHOR_NAME");
            Property(x => x.ModifierName).HasColumnName("MODIFIER_NAME");
            Property(x => x.ProjectName).HasColumnName("PROJECT_NAME");
            Property(x => x.TypeName).HasColumnName("TYPE_NAME");
            Property(x => x.StageName).HasColumnName("STAGE_NAME");
            Property(x => x.FinalStatus).HasColumnName("STATE_FINAL");
            Property(x => x.Note).HasColumnName("NOTE");
            // EF neither reads nor writes ignored properties, so after a query they hold only what
            // the entity itself sets.
            Ignore(x => x.StatusColor);
            Ignore(x => x.isClosed);
            Ignore(x => x.Fields);
            Ignore(x => x.Metrics);
            Ignore(x => x.Additionals);
            Ignore(x => x.Stages);
            Ignore(x => x.Categories);
            Ignore(x => x.Accounting);
            Ignore(x => x.HasNewNote);
            Ignore(x => x.NoteAuthor);
            Ignore(x => x.NoteText);
            Ignore(x => x.Changes);
        }
    }
}
