using Renlaza.ASMS.Entities;

namespace Renlaza.ASMS.Data.Mapper
{
    /// <summary>
    /// Clase que contiene la configuración en Entity Framework para los cierres de relaciones entre artículos CI
    /// </summary>
    internal class ArticleCIClosedMapper : System.Data.Entity.ModelConfiguration.EntityTypeConfiguration<Renlaza.ASMS.Entities.ArticleCIClosedInfo>
    {
        /// <summary>
        /// constructor de la clase ArticleCIClosedMapper
        /// </summary>
        /// <param name="schema">Nombre del esquema que se esta utilizando</param>
        public ArticleCIClosedMapper(string schema)
        {
            this.ToTable("ASS_CI_ARTICLE_CLOSED", schema);
            // The relation type is part of the key, so the same CI and article can be related once
            // for each type.
            this.HasKey(x => new { x.ParentId, x.ChildId, x.TypeId });

            this.Property(x => x.ParentId).HasColumnName("CIAR_CI_ID");
            this.Property(x => x.ChildId).HasColumnName("CIAR_ARTICLE_ID");
            this.Property(x => x.TypeId).HasColumnName("RELATION_TYPE_ID");
            // Author and creation date are not part of the key. Changing them does not create a
            // new relation.
            this.Property(x => x.UserId).HasColumnName("AUTHOR_ID");
            this.Property(x => x.Created).HasColumnName("CREATED_DATE");
        }
    }
}
