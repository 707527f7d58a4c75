/*
 * Configures Entity Framework to map ServiceOpenedInfo onto the QUAMELIO_SERVICE table, in the
 * schema the caller passes, with Id as the only key. Each stored property is bound to an
 * upper-case column. Display names, colors, note data and child collections are excluded with
 * Ignore, so the model does not expect columns or relations for them. The mapping takes effect
 * only once an instance is registered with a model builder.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.ModelConfiguration;
using Renlaza.QUAMELIO.Entities;
using Renlaza.ASMS.Entities;

namespace Renlaza.QUAMELIO.Data.Mapper
{
    /// <summary>
    ///		Mapea la abstraccion a EntityFramework para las operaciones al contexto de datos sobre la tabla.
    /// </summary>
    internal class ServiceOpenedMapper : EntityTypeConfiguration<ServiceOpenedInfo>    
    {
        /// <summary>
        /// The schema is passed straight to ToTable without any check, so the same mapping can
        /// target the table in whichever schema the caller chooses.
        /// </summary>
        public ServiceOpenedMapper(string schema)
        {
            ToTable("QUAMELIO_SERVICE", schema);

            // Llaves primarias.
            HasKey(x => x.Id);

            // Mapeos de encabezado.
            Property(x => x.Id).HasColumnName("ID");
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
            // The Type property lacks the Id suffix its neighbours carry, yet it maps to TYPE_ID,
            // so a rename on either side must keep this pair in step.
            Property(x => x.Type).HasColumnName("TYPE_ID");
            // HasPrecision(6) keeps six fractional-second digits on OPENED_DATE, MODIFIED_DATE and
            // CLOSED_DATE, while the other mappers set no precision on their dates.
            Property(x => x.OpenedDate).HasColumnName("OPENED_DATE").HasPrecision(6);
            Property(x => x.CostCenterId).HasColumnName("COST_CENTER_ID");
            Property(x => x.IncomeCenterId).HasColumnName("INCOME_CENTER_ID");
            Property(x => x.ModifiedDate).HasColumnName("MODIFIED_DATE").HasPrecision(6);
            Property(x => x.ModifierId).HasColumnName("MODIFIER_ID");
            Property(x => x.ClosedDate).HasColumnName("CLOSED_DATE").HasPrecision(6);
            Property(x => x.PreviousStateId).HasColumnName("PREVIOUS_STATE_ID");

            // Mapeos ignorados.
            Ignore(x => x.Stage);
            // By convention, any public property that is neither mapped nor ignored gets a column
            // of its own name. A new joined or computed member therefore needs an Ignore line
            // here, or queries will name a column the table may not have.
            Ignore(x => x.StateName);
            Ignore(x => x.StringStatusColor);
            Ignore(x => x.ImpactName);
            Ignore(x => x.ResponsibleName);
            Ignore(x => x.ReasonName);
            Ignore(x => x.GroupName);
            Ignore(x => x.SlaName);
            Ignore(x => x.UcName);
            Ignore(x => x.OlaName);
            Ignore(x => x.AuthorName);
            Ignore(x => x.ModifierName);
            Ignore(x => x.ProjectName);
            Ignore(x => x.TypeName);
            Ignore(x => x.StageName);
            Ignore(x => x.FinalStatus);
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
