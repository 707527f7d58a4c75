using System.Data.Entity.ModelConfiguration;
using Renlaza.CMDB.Entities;

namespace Renlaza.CMDB.Data.Mapper
{
    /// <summary>
    /// Representa el mapeo de una table de CMDB_AUDIT hacia el repositorio.
    /// </summary>
    class AuditMapper : EntityTypeConfiguration<AuditInfo>
    {
        /// <summary>
        /// Crea una mapeo de una tabla en la base de datos de CMDB_AUDIT
        /// </summary>
        /// <param name="schema">valores del esquema de la base de datos</param>
        public AuditMapper(string schema)
        {
            // The table is looked up in the schema given by the caller, so one mapping serves
            // whatever schema the context is built with.
            ToTable("CMDB_AUDIT", schema);
            // Id alone identifies an audit row. EF tracks and updates rows by this value.
            HasKey(x => x.Id);

            Property(x => x.Id)
                .HasColumnName("FL_INT_AUDIT_ID");
            Property(x => x.Description)
                .HasColumnName("FL_STR_DESCRIPTION");
            Property(x => x.InitialDate)
                .HasColumnName("FL_DAT_AUDITSTART");
            Property(x => x.FinalDate)
                .HasColumnName("FL_DAT_AUDITEND");
            Property(x => x.AlertDay)
                .HasColumnName("FL_INT_LIMIT_DAYS");
            Property(x => x.ResponsibleId)
                .HasColumnName("FL_INT_RESPONSIBLE_ID");
            Property(x => x.HasAlarm)
                .HasColumnName("FL_BOL_HASALARM");
            Property(x => x.ProjectId)
                .HasColumnName("PROJECTID");
            Property(x => x.Name)
                .HasColumnName("NAME");
            Property(x => x.ScheduleFlag)
                .HasColumnName("SCHEDULE_FLAG");
            Property(x => x.TemplateId)
                .HasColumnName("TEMPLATE_ID");
            Property(x => x.ModifiedDate)
                .HasColumnName("AUD_MODIFIED_DATE");
            Property(x => x.ModifierId)
                .HasColumnName("AUD_MODIFIER_ID");

            // ResponsibleName has no column in CMDB_AUDIT. Without Ignore, EF would expect one by
            // convention and queries would fail. It is never loaded from this table.
            Ignore(x => x.ResponsibleName);
        }
    }
}
