using System.Data.Entity.ModelConfiguration;
using Renlaza.CMDB.Entities;

namespace Renlaza.CMDB.Data.Mapper
{
    /// <summary>
    /// Representa el mapeo de una table de CMDB_CI_BASELINE hacia el repositorio.
    /// </summary>
    class BaseLineCIMapper : EntityTypeConfiguration<BaseLineCIInfo>
    {
        /// <summary>
        /// Crea una mapeo de una tabla en la base de datos de CMDB_CI_BASELINE
        /// </summary>
        /// <param name="schema">valores del esquema de la base de datos</param>
        public BaseLineCIMapper(string schema)
        {
            this.ToTable("CMDB_CI_BASELINE", schema);
            // Composite key: a CI may belong to many baselines, but each CI and baseline pair is
            // stored once. Adding the same pair twice is rejected as a duplicate key.
            this.HasKey(x => new { x.CIId, x.BaseLineId });

            this.Property(x => x.CIId)
                .HasColumnName("CI_ID");
            this.Property(x => x.BaseLineId)
                .HasColumnName("BASELINE_ID");
        }
    }
}
