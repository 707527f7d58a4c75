namespace Renlaza.CMDB.Data.Mapper
{
    using Renlaza.CMDB.Entities;
    using System.Data.Entity.ModelConfiguration;

    /// <summary>
    /// Configurar la entidad ProjectCIClosedInfo
    /// </summary>
    internal class ProjectCIClosedMapper : EntityTypeConfiguration<ProjectCIClosedInfo>
    {
        /// <summary>
        /// Inicializa una nueva instancia de la clase <see cref="ProjectCIClosedMapper"/>
        /// </summary>
        /// <param name="schema">Esquema a la cual pertenece la entidad</param>
        public ProjectCIClosedMapper(string schema)
        {
            // Same key and column names as the open mapper, but a separate table, so closed links
            // are stored apart from open ones.
            this.ToTable("CMDB_CI_PROJECT_CLOSED", schema);

            // One row per CI and project pair.
            this.HasKey(x => new
            {
                x.CIId,
                x.ProjectId
            });

            this.Property(x => x.CIId).HasColumnName("CI_CIID");
            this.Property(x => x.ProjectId).HasColumnName("CI_PROJECTID");
        }
    }
}
