using System.Data.Entity.ModelConfiguration;

using Renlaza.ASMS.Entities;

namespace Renlaza.ASMS.Data.Mapper
{
    /// <summary>
    /// Delegado que mapea los datos de la interfaz ICostCenterProject y la implementación CostCenterProjectInfo
    /// con la tabla ASMS_COST_CENTER_PROJECT
    /// </summary>
    internal class CostCenterProjectMapper : EntityTypeConfiguration<CostCenterProjectInfo>
    {
        /// <summary>
        /// Inicializa una instancia de <see cref="CostCenterProjectMapper"/>
        /// </summary>
        /// <param name="schema">Nombre del esquema de Base de datos</param>
        public CostCenterProjectMapper(string schema)
        {
            this.ToTable("ASMS_COST_CENTER_PROJECT", schema);

            // The pair forms the key, so each cost center and project combination can appear only
            // once.
            this.HasKey(x => new { x.CostcenterId, x.ProjectId });

            // These columns differ from the property names and must be named explicitly.
            this.Property(x => x.CostcenterId).HasColumnName("COST_ID");
            this.Property(x => x.ProjectId).HasColumnName("PROJ_ID");
        }
    }
}
