using System.Data.Entity.ModelConfiguration;
using Renlaza.ASMS.Entities;

namespace Renlaza.ASMS.Data.Mapper
{
    /// <summary>
    /// Encapsula el mapeo de los registros de una tarea de ASMS
    /// </summary>
    internal class TaskMapper : EntityTypeConfiguration<TaskInfo>
    {
        /// <summary>
        /// Maps TaskInfo to ASMS_TASK_TEMPLATE; each row is a template task tied to a model through
        /// MODEL_ID.
        /// </summary>
        public TaskMapper(string schema)
        {
            this.ToTable("ASMS_TASK_TEMPLATE", schema);

            this.HasKey(x => x.Id);
            this.Property(x => x.Id).HasColumnName("ID");
            this.Property(x => x.Name).HasColumnName("NAME");
            this.Property(x => x.Description).HasColumnName("DESCRIPTION");
            this.Property(x => x.Duration).HasColumnName("DURATION");
            this.Property(x => x.ModelId).HasColumnName("MODEL_ID");
            this.Property(x => x.Offset).HasColumnName("OFFSET");
            this.Property(x => x.TaskModelId).HasColumnName("TASK_MODEL_ID");
            this.Property(x => x.ProfileId).HasColumnName("PROFILE_ID");

            // Se ignoran las siguietnes propiedades, ya que no existen en la base de datos pero son
            // útiles para asistir la forma de guardar
            this.Ignore(x => x.EndDate);
            // StartDate and EndDate are never saved; they come back at defaults on load, and
            // queries cannot filter on them.
            this.Ignore(x => x.StartDate);
        }
    }
}
