/*
 * Maps EventDWInfo onto the QUAMELIO_EVENT_DW table in the schema passed to the constructor,
 * giving each property an explicit column name. The primary key is the pair Id and ModifiedDate,
 * so one Id can appear in many rows as long as each row has a different ModifiedDate. Properties
 * listed in the Ignore calls are left out of the model.
 */
using System.ComponentModel.DataAnnotations;
using System.Data.Entity.ModelConfiguration;

using Renlaza.QUAMELIO.Entities;
using Renlaza.ASMS.Entities;

namespace Renlaza.QUAMELIO.Data.Mapper
{
    /// <summary>
    /// Mapper for <see cref="EventDWInfo"/> entities.
    /// </summary>
    /// <seealso cref="System.Data.Entity.ModelConfiguration.EntityTypeConfiguration{EventDWInfo}" />
    internal class EventDWMapper : EntityTypeConfiguration<EventDWInfo>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EventDWMapper" /> class.
        /// </summary>
        /// <param name="schema">The schema.</param>
        public EventDWMapper(string schema)
        {
            // Table Name:
            ToTable("QUAMELIO_EVENT_DW", schema);

            // Primary Key:
            // Composite Key
            HasKey(x => new { x.Id, x.ModifiedDate });


            // Properties:

            Property(x => x.Id)
                .HasColumnName("ID");

            // Most identifier columns have a matching name column further down, such as AUTHOR_ID
            // with AUTHOR_NAME and GROUP_ID with GROUP_NAME, so a row holds both the id and its
            // display name.
            Property(x => x.AuthorId)
               .HasColumnName("AUTHOR_ID");

            Property(x => x.GroupId)
               .HasColumnName("GROUP_ID");

            Property(x => x.ResponsibleId)
               .HasColumnName("RESPONSIBLE_ID");

            Property(x => x.Identifier)
               .HasColumnName("IDENTIFIER");

            Property(x => x.MachineName)
               .HasColumnName("MACHINE_NAME");

            Property(x => x.SourceName)
               .HasColumnName("SOURCE_NAME");

            Property(x => x.Description)
               .HasColumnName("DESCRIPTION");

            Property(x => x.PriorityId)
               .HasColumnName("PRIORITY_ID");

            // The property is called Type, but it maps to the TYPE_ID column; its label is mapped
            // separately to TYPE_NAME.
            Property(x => x.Type)
                .HasColumnName("TYPE_ID");

            Property(x => x.StateId)
                .HasColumnName("STATE_ID");

            Property(x => x.ReasonId)
                .HasColumnName("REASON_ID");

            Property(x => x.RecordId)
               .HasColumnName("RECORD_ID");

            Property(x => x.CiId)
                .HasColumnName("CI_ID");

            Property(x => x.Recurrence)
                .HasColumnName("RECURRENCE");

            // A precision of 6 stores fractional seconds to the microsecond; the four date columns
            // that follow use the same precision.
            Property(x => x.OpenedDate)
                .HasColumnName("OPENED_DATE")
                .HasPrecision(6);

            Property(x => x.CreatedDate)
                .HasColumnName("CREATED_DATE")
                .HasPrecision(6);

            Property(x => x.LastCorrelationDate)
                .HasColumnName("LAST_CORRELATION_DATE")
                .HasPrecision(6);

            Property(x => x.ClosedDate)
                .HasColumnName("CLOSED_DATE")
                .HasPrecision(6);

            // ModifiedDate is half of the composite key, so its stored precision decides identity:
            // two rows for one Id whose times match to the microsecond have the same key.
            Property(x => x.ModifiedDate)
                .HasColumnName("MODIFIED_DATE")
                .HasPrecision(6);

            Property(x => x.ModifierId)
                .HasColumnName("MODIFIER_ID");

            Property(x => x.Value)
                .HasColumnName("VALUE");

            Property(x => x.ProjectId)
                .HasColumnName("PROJECT_ID");

            Property(x => x.PreviousStateId)
               .HasColumnName("PREVIOUS_STATE_ID");

            Property(x => x.LogName)
               .HasColumnName("LOG_NAME");

            Property(x => x.GroupName)
               .HasColumnName("GROUP_NAME");

            Property(x => x.CiName)
               .HasColumnName("CI_NAME");

            Property(x => x.ResponsibleName)
               .HasColumnName("RESPONSIBLE_NAME");

            Property(x => x.ReasonName)
               .HasColumnName("REASON_NAME");

            Property(x => x.StateName)
               .HasColumnName("STATE_NAME");

            // STATE_COLOR fills StringStatusColor only; StatusColor and ColorToHex are ignored
            // below, so EF never fills them from this column.
            Property(x => x.StringStatusColor)
               .HasColumnName("STATE_COLOR");

            Property(x => x.PriorityName)
               .HasColumnName("PRIORITY_NAME");

            Property(x => x.AuthorName)
               .HasColumnName("AUTHOR_NAME");

            Property(x => x.ModifierName)
               .HasColumnName("MODIFIER_NAME");

            Property(x => x.ProjectName)
                .HasColumnName("PROJECT_NAME");

            Property(x => x.TypeName)
               .HasColumnName("TYPE_NAME");

            Property(x => x.FinalStatus)
               .HasColumnName("STATE_FINAL");

            Property(x => x.Note)
                .HasColumnName("NOTE");

            // Ignored properties get no column, and EF neither loads nor saves them, so any value
            // they hold is set in code. By convention, a new property added to EventDWInfo maps to
            // a column of its own name unless it is mapped above or ignored here.
            Ignore(x => x.StatusColor);
            Ignore(x => x.ColorToHex);
            Ignore(x => x.isClosed);
            Ignore(x => x.Fields);
            Ignore(x => x.Additionals);
            Ignore(x => x.HasNewNote);
            Ignore(x => x.NoteAuthor);
            Ignore(x => x.NoteText);
            Ignore(x => x.Changes);
        }
    }
}
