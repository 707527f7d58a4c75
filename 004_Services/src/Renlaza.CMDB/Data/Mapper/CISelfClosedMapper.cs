namespace Renlaza.CMDB.Data.Mapper
{
    using Renlaza.CMDB.Entities;
    using System.Data.Entity.ModelConfiguration;

    /// <summary>
    /// Configuración de la entidad <see cref="CISelfClosedInfo"/> para EntityFramework
    /// </summary>
    internal class CISelfClosedMapper : EntityTypeConfiguration<CISelfClosedInfo>
    {
        /// <summary>
        /// Inicializa una nueva instancia de la clase <see cref="CISelfClosedMapper"/>
        /// </summary>
        /// <param name="schema">Esquema a la cual pertenece la tabla de la base de datos</param>
        public CISelfClosedMapper(string schema)
        {
            this.ToTable("CMDB_CI_CI_CLOSED", schema);

            // A CI pair may be linked once per relation type; a second row with the same parent,
            // child and type violates the key.
            this.HasKey(x => new { x.ParentId, x.ChildId, x.TypeId });

            this.Property(x => x.ParentId).HasColumnName("FL_INT_CI_PARENT_ID");
            this.Property(x => x.ChildId).HasColumnName("FL_INT_CI_CHILD_ID");
            this.Property(x => x.TypeId).HasColumnName("FL_STR_RELATIONTYPE_ID");
            // Author and creation date sit outside the key, so they can differ without making a
            // new row.
            this.Property(x => x.UserId).HasColumnName("AUTHOR_ID");
            this.Property(x => x.Created).HasColumnName("CREATED_DATE");
        }
    }
}
