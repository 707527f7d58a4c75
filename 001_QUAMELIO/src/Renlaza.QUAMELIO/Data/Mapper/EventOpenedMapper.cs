/*
 * Configures, through the Entity Framework fluent API, how EventOpenedInfo is stored in the
 * QUAMELIO_EVENT table of the schema passed to the constructor. Each persisted property is bound
 * to an explicit column name, the five date columns get six fractional-second digits, and the
 * display and detail properties are kept out of the model, so they are neither read from nor
 * written to the table.
 */
namespace Renlaza.QUAMELIO.Data.Mapper
{
    using Renlaza.QUAMELIO.Entities;
    using System.Data.Entity.ModelConfiguration;
    
    /// <summary>
    /// Clase encargada de mapear los objetos EventOpenedInfo a la entidad QUAMELIO_EVENTS
    /// </summary>
    internal class EventOpenedMapper : EntityTypeConfiguration<EventOpenedInfo>
    {
        /// <summary>
        /// Inicializa una nueva instancia de la clase <see cref="EventOpenedMapper"/>.
        /// </summary>
        /// <param name="schema">Esquema de la base de datos.</param>
        public EventOpenedMapper(string schema)
        {
            // The table name and the caller-supplied schema together pick the target table, so the
            // same mapping can point at different schemas.
            this.ToTable("QUAMELIO_EVENT", schema);
            // Id is the single-column key that the context uses to track entities and to match
            // rows when updating or deleting.
            this.HasKey(x => x.Id);

            this.Property(x => x.Id).HasColumnName("ID");
            this.Property(x => x.AuthorId).HasColumnName("AUTHOR_ID");
            this.Property(x => x.GroupId).HasColumnName("GROUP_ID");
            this.Property(x => x.ResponsibleId).HasColumnName("RESPONSIBLE_ID");
            this.Property(x => x.Identifier).HasColumnName("IDENTIFIER");
            this.Property(x => x.MachineName).HasColumnName("MACHINE_NAME");
            this.Property(x => x.SourceName).HasColumnName("SOURCE_NAME");
            this.Property(x => x.Description).HasColumnName("DESCRIPTION");
            this.Property(x => x.PriorityId).HasColumnName("PRIORITY_ID");
            // The property is named Type while the column is TYPE_ID, so only this explicit column
            // name links the two.
            this.Property(x => x.Type).HasColumnName("TYPE_ID");
            this.Property(x => x.StateId).HasColumnName("STATE_ID");
            this.Property(x => x.ReasonId).HasColumnName("REASON_ID");
            this.Property(x => x.RecordId).HasColumnName("RECORD_ID");
            this.Property(x => x.CiId).HasColumnName("CI_ID");
            this.Property(x => x.Recurrence).HasColumnName("RECURRENCE");
            // A precision of 6 keeps microseconds, so a time such as 10:15:30.123456 is stored
            // without being rounded to milliseconds.
            this.Property(x => x.OpenedDate).HasColumnName("OPENED_DATE").HasPrecision(6);
            this.Property(x => x.CreatedDate).HasColumnName("CREATED_DATE").HasPrecision(6);
            this.Property(x => x.LastCorrelationDate).HasColumnName("LAST_CORRELATION_DATE").HasPrecision(6);
            this.Property(x => x.ClosedDate).HasColumnName("CLOSED_DATE").HasPrecision(6);
            this.Property(x => x.ModifiedDate).HasColumnName("MODIFIED_DATE").HasPrecision(6);
            this.Property(x => x.ModifierId).HasColumnName("MODIFIER_ID");
            this.Property(x => x.Value).HasColumnName("VALUE");
            this.Property(x => x.ProjectId).HasColumnName("PROJECT_ID");
            this.Property(x => x.PreviousStateId).HasColumnName("PREVIOUS_STATE_ID");
            this.Property(x => x.LogName).HasColumnName("LOG_NAME");
            
            // Ignored properties have no column, and loading through the context does not set
            // them. Without Ignore, Entity Framework conventions would try to map them to columns
            // of the same name.
            this.Ignore(x => x.GroupName);
            this.Ignore(x => x.CiName);
            this.Ignore(x => x.ResponsibleName);
            this.Ignore(x => x.ReasonName);
            this.Ignore(x => x.StateName);
            this.Ignore(x => x.StringStatusColor);
            this.Ignore(x => x.PriorityName);
            this.Ignore(x => x.AuthorName);
            this.Ignore(x => x.ModifierName);
            this.Ignore(x => x.ProjectName);
            this.Ignore(x => x.TypeName);
            this.Ignore(x => x.FinalStatus);
            this.Ignore(x => x.StatusColor);
            this.Ignore(x => x.ColorToHex);
            this.Ignore(x => x.isClosed);
            this.Ignore(x => x.Fields);
            this.Ignore(x => x.Additionals);
            this.Ignore(x => x.HasNewNote);
            this.Ignore(x => x.NoteAuthor);
            this.Ignore(x => x.NoteText);
            this.Ignore(x => x.Changes);
        }
    }
}
