using System.Data.Entity.ModelConfiguration;
using Renlaza.ASMS.Entities;

namespace Renlaza.ASMS.Data.Mapper
{
    /// <summary>
    /// Encapsula el mapeo de los registros de estado de una actividad de una tarea
    /// </summary>
    internal class TaskStatusMapper : EntityTypeConfiguration<TaskStatusInfo>
    {
        public TaskStatusMapper(string schema)
        {
            this.ToTable("ASMS_TASK_STATUS", schema);

            // One row per task and status pair, with BLOCK and DEPEND describing that pair; Find
            // takes TaskId, then StatusId.
            this.HasKey(x => new { x.TaskId, x.StatusId });
            this.Property(x => x.TaskId).HasColumnName("TASK_ID");
            this.Property(x => x.StatusId).HasColumnName("STATUS_ID");
            this.Property(x => x.Block).HasColumnName("BLOCK");
            this.Property(x => x.Depend).HasColumnName("DEPEND");

            // Se ignoran las siguietnes propiedades, ya que no existen en la base de datos pero son
            // útiles para asistir la forma de guardar
            this.Ignore(x => x.StatusColor);
            // StatusColor, StatusName and TaskName are not stored; they stay empty after a load
            // until set in code.
            this.Ignore(x => x.StatusName);
            this.Ignore(x => x.TaskName);
        }
    }
}
