namespace Renlaza.CMDB.Data.Mapper
{
    using Renlaza.CMDB.Entities;
    using System.Data.Entity.ModelConfiguration;

    /// <summary>
    /// Configuración de la entidad ComponentClosedInfo para EntityFramework
    /// </summary>
    internal class ComponentClosedMapper : EntityTypeConfiguration<ComponentClosedInfo>
    {
        /// <summary>
        /// Inicializa una nueva instancia de la clase <see cref="ComponentClosedMapper"/>
        /// </summary>
        /// <param name="schema">Esquema a la cual pertenece la tabla de la base de datos</param>
        public ComponentClosedMapper(string schema)
        {
            this.ToTable("CMDB_COMPONENT_CLOSED", schema);

            // The key is only the id, so CIId may repeat across components.
            this.HasKey(x => x.Id);

            // Entity Framework treats a lone numeric key as identity by default. None makes
            // callers set the id before insert, and the supplied value is kept.
            this.Property(x => x.Id).HasColumnName("FL_INT_COMPONENT_ID").HasDatabaseGeneratedOption(System.ComponentModel.DataAnnotations.Schema.DatabaseGeneratedOption.None);
            this.Property(x => x.CIId).HasColumnName("FL_INT_CI_ID");
            this.Property(x => x.CategoryId).HasColumnName("FL_INT_TYPE_ITEM_ID");
            this.Property(x => x.Name).HasColumnName("FL_STR_COMPONENT_NAME");
            this.Property(x => x.Description).HasColumnName("FL_STR_DESCRIPTION");
            this.Property(x => x.CategoryName).HasColumnName("FL_STR_TYPE_NAME");
        }
    }
}
