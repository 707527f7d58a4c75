/*
 * Maps event configuration entities onto QUAMELIO_EVENT_CONFIG in the caller's schema. Each stored
 * property is paired with its column, and Password and Schedule are left out of the model.
 */
using System.Data.Entity.ModelConfiguration;

namespace Renlaza.QUAMELIO.Data.Mapper
{
    using Renlaza.QUAMELIO.Entities;

    /// <summary>
    /// Represents a event configuration.
    /// </summary>
    internal class EventConfigMapper : EntityTypeConfiguration<EventConfigInfo>
    {
        public EventConfigMapper(string schema)
        {
            ToTable("QUAMELIO_EVENT_CONFIG", schema);
            HasKey(x => x.Id);
            Property(x => x.Id).HasColumnName("ID");
            Property(x => x.Name).HasColumnName("NAME");
            Property(x => x.Description).HasColumnName("DESCRIPTION");
            Property(x => x.ServerName).HasColumnName("SERVER");
            Property(x => x.UserName).HasColumnName("USER_NAME");
            Property(x => x.DomainName).HasColumnName("DOMAIN");
            // The PASSWORD column is bound to DBPassword, not to Password. Password is ignored
            // below, so only the value in DBPassword is read from or written to the table.
            Property(x => x.DBPassword).HasColumnName("PASSWORD");
            Property(x => x.LogName).HasColumnName("LOG_NAME");
            Property(x => x.SourceName).HasColumnName("SOURCE");
            Property(x => x.Correlation).HasColumnName("CORRELATION");
            Property(x => x.CorrelationClause).HasColumnName("CORRELATION_CLAUSE");
            Property(x => x.IsActive).HasColumnName("ACTIVE");
            Property(x => x.ProjectId).HasColumnName("PROJECT_ID");
            Property(x => x.ScheduleId).HasColumnName("SCHEDULE_ID");
            Property(x => x.LastExecutionDate).HasColumnName("LAST_EXECUTION");
            Ignore(x => x.Password);
            // Ignoring Schedule stops EF from mapping it as a property or relationship, so only
            // ScheduleId is stored.
            Ignore(x => x.Schedule);
        }
    }
}
