using System.Data.Entity.ModelConfiguration;
using Renlaza.Common.Entities;

namespace Renlaza.Common.Data.Mapper
{
    /// <summary>
    /// Mapper para la entidad <see cref="ScheduleInfo"/>
    /// </summary>
    public class ScheduleMapper : EntityTypeConfiguration<ScheduleInfo>
    {
        /// <summary>
        /// Inicializa una nueva instancia de la clase <see cref="ScheduleMapper"/>.
        /// </summary>
        /// <param name="schema">Esquema</param>
        public ScheduleMapper(string schema)
        {
            ToTable("AFW_SCHEDULES", schema);
            HasKey(x => x.Id);
            Property(x => x.Id).HasColumnName("SCHE_ID");
            Property(x => x.Name).HasColumnName("SCHE_NAME");
            Property(x => x.Description).HasColumnName("SCHE_DESCRIPTION");
            Property(x => x.TaskId).HasColumnName("SCHE_TASK_ID");
            Property(x => x.ApplicationId).HasColumnName("SCHE_APPLICATION_ID");
        }
    }
}
