using System.Data.Entity.ModelConfiguration;
using Renlaza.ASMS.Entities;

namespace Renlaza.ASMS.Data.Mapper
{
    /// <summary>
    /// Encapsula el mapeo de los registros de una actividad de una tarea de ASMS
    /// </summary>
    internal class TaskPredecessorMapper : EntityTypeConfiguration<TaskPredecessorInfo>
    {
        public TaskPredecessorMapper(string schema)
        {
            this.ToTable("ASMS_TASK_PREDECESSOR", schema);

            this.HasKey(x => new { x.Id });
            this.Property(x => x.Id).HasColumnName("ID");
            this.Property(x => x.ModelId).HasColumnName("MODEL_ID");
            // Each row is one edge: PARENT_ID holds the predecessor and CHILD_ID the successor.
            // The key is only Id, so the same pair can be stored twice.
            this.Property(x => x.PredecesorId).HasColumnName("PARENT_ID");
            this.Property(x => x.SuccesorId).HasColumnName("CHILD_ID");

            // Se ignoran las siguietnes propiedades, ya que no existen en la base de datos pero son
            // útiles para asistir la forma de guardar
            this.Ignore(x => x.Type);
        }
    }
}
