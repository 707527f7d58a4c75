using Renlaza.ASMS.Entities;
using System.Data.Entity.ModelConfiguration;

namespace Renlaza.ASMS.Data.Mapper
{
    /// <summary>
    /// Clase ProcessProjectMapper.
    /// </summary>
    internal class ProcessProjectMapper : EntityTypeConfiguration<ProcessProjectInfo>
    {
        /// <summary>
        /// Constructor ProcessProjectMapper.
        /// </summary>
        /// <param name="schema">Esquema de base de datos a usar.</param>
        public ProcessProjectMapper(string schema)
        {
            ToTable("ASMS_BPROCESS_PROJECT", schema);
            // Process, Project Id
            HasKey(serviceGroup => new { serviceGroup.ProcessId, serviceGroup.ProjectId });
            Property(serviceGroup => serviceGroup.ProcessId)
                .HasColumnName("BPROCESS_ID");
            Property(serviceGroup => serviceGroup.ProjectId)
                .HasColumnName("PROJECT_ID");
        }
    }
}
