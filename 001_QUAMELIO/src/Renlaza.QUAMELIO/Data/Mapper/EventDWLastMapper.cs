/*
 * Maps the EventDWLastInfo entity onto the QUAMELIO_EVENT_DW_LAST table with Entity Framework
 * fluent configuration, inside the schema given to the constructor. Each persisted property is
 * bound to an explicit column name, and the date columns get a fractional-second precision. The
 * remaining properties are excluded from the model, so they exist only in memory.
 */
using Renlaza.QUAMELIO.Entities;
using System;
using System.Data.Entity;
using System.Data.Entity.ModelConfiguration;

namespace Renlaza.QUAMELIO.Data.Mapper
{
    /// <summary>
    /// Configures the mapping object between SQL and the model .
    /// </summary> 
    internal class EventDWLastMapper :
        EntityTypeConfiguration<EventDWLastInfo>
    {
        /// <summary>
        /// Initialize the mapping class
        /// </summary> 
        public EventDWLastMapper(string schema)
        {
            this.ToTable("QUAMELIO_EVENT_DW_LAST", schema);
            this.HasKey(a => a.Id);
            // DatabaseGeneratedOption.None means the database does not produce Id, so the caller
            // must set it on every new row before saving; two new entities with the same Id clash
            // on the key.
            this.Property(a => a.Id).HasColumnName("ID").HasDatabaseGeneratedOption(System.ComponentModel.DataAnnotations.Schema.DatabaseGeneratedOption.None);
            this.Property(a => a.AuthorId).HasColumnName("AUTHOR_ID");
            this.Property(a => a.GroupId).HasColumnName("GROUP_ID");
            this.Property(a => a.ResponsibleId).HasColumnName("RESPONSIBLE_ID");
            this.Property(a => a.Identifier).HasColumnName("IDENTIFIER");
            this.Property(a => a.MachineName).HasColumnName("MACHINE_NAME");
            this.Property(a => a.SourceName).HasColumnName("SOURCE_NAME");
            this.Property(a => a.Description).HasColumnName("DESCRIPTION");
            this.Property(a => a.PriorityId).HasColumnName("PRIORITY_ID");
            // The property Type reads the TYPE_ID column, so a rename on either side must be made
            // here.
            this.Property(a => a.Type).HasColumnName("TYPE_ID");
            this.Property(a => a.StateId).HasColumnName("STATE_ID");
            this.Property(a => a.ReasonId).HasColumnName("REASON_ID");
            this.Property(a => a.RecordId).HasColumnName("RECORD_ID");
            this.Property(a => a.CiId).HasColumnName("CI_ID");
            this.Property(a => a.Recurrence).HasColumnName("RECURRENCE");
            // Precision 6 keeps microseconds, so a time such as 10:15:30.123456 round-trips
            // without truncation; the four date lines below use the same precision.
            this.Property(a => a.OpenedDate).HasColumnName("OPENED_DATE").HasPrecision(6);
            this.Property(a => a.CreatedDate).HasColumnName("CREATED_DATE").HasPrecision(6);
            this.Property(a => a.LastCorrelationDate).HasColumnName("LAST_CORRELATION_DATE").HasPrecision(6);
            this.Property(a => a.ClosedDate).HasColumnName("CLOSED_DATE").HasPrecision(6);
            this.Property(a => a.ModifiedDate).HasColumnName("MODIFIED_DATE").HasPrecision(6);
            this.Property(a => a.ModifierId).HasColumnName("MODIFIER_ID");
            this.Property(a => a.Value).HasColumnName("VALUE");
            this.Property(a => a.ProjectId).HasColumnName("PROJECT_ID");
            this.Property(a => a.PreviousStateId).HasColumnName("PREVIOUS_STATE_ID");
            this.Property(a => a.LogName).HasColumnName("LOG_NAME");
            this.Property(a => a.GroupName).HasColumnName("GROUP_NAME");
            this.Property(a => a.CiName).HasColumnName("CI_NAME");
            this.Property(a => a.ResponsibleName).HasColumnName("RESPONSIBLE_NAME");
            this.Property(a => a.ReasonName).HasColumnName("REASON_NAME");
            this.Property(a => a.StateName).HasColumnName("STATE_NAME");
            // Only this string form of the color is stored; StatusColor and ColorToHex are ignored
            // below.
            this.Property(a => a.StringStatusColor).HasColumnName("STATE_COLOR");
            this.Property(a => a.PriorityName).HasColumnName("PRIORITY_NAME");
            this.Property(a => a.AuthorName).HasColumnName("AUTHOR_NAME");
            this.Property(a => a.ModifierName).HasColumnName("MODIFIER_NAME");
            this.Property(a => a.ProjectName).HasColumnName("PROJECT_NAME");
            this.Property(a => a.TypeName).HasColumnName("TYPE_NAME");
            this.Property(a => a.FinalStatus).HasColumnName("STATE_FINAL");
            this.Property(a => a.Note).HasColumnName("NOTE");
                
            // Ignore removes these properties from the model, so they are never selected or
            // written; without it, Entity Framework would try by convention to map them and would
            // expect matching columns.
            this.Ignore(x => x.StatusColor);
            this.Ignore(x => x.ColorToHex);
            this.Ignore(x => x.isClosed);

            this.Ignore(x => x.Fields);
            this.Ignore(x => x.Additionals);

            // Only NOTE is persisted, so after a query these three properties keep their default
            // values.
            this.Ignore(x => x.HasNewNote);
            this.Ignore(x => x.NoteAuthor);
            this.Ignore(x => x.NoteText);

            this.Ignore(x => x.Changes);
        }
    }
}
