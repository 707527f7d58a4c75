namespace Renlaza.CMDB.Data.Mapper
{
    using Renlaza.CMDB.Entities;
    using System.Data.Entity.ModelConfiguration;

    /// <summary>
    /// Configurar la entidad CIAuditInfo
    /// </summary>
    internal class CIAuditMapper : EntityTypeConfiguration<CIAuditInfo>
    {
        /// <summary>
        /// Inicializa una nueva instancia de la clase <see cref="CIAuditMapper"/>
        /// </summary>
        /// <param name="schema">Esquema a la cual pertenece la entidad</param>
        public CIAuditMapper(string schema)
        {
            this.ToTable("CMDB_CI_AUDIT", schema);

            // One row per CI and audit pair; the same CI can hold many audits, but never the same
            // audit twice.
            this.HasKey(x => new
            {
                x.CIId,
                x.AuditId
            });

            this.Property(x => x.CIId).HasColumnName("CI_CIID");
            this.Property(x => x.AuditId).HasColumnName("CI_AUDITID");
        }
    }
}
