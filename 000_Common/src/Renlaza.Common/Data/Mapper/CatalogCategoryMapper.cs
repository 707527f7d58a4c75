using System.Data.Entity.ModelConfiguration;
using Renlaza.Common.Entities;

namespace Renlaza.Common.Data.Mapper
{
    /// <summary>
    /// Mapper para la entidad <see cref="CatalogCategoryInfo"/>
    /// </summary>
    public class CatalogCategoryMapper : EntityTypeConfiguration<CatalogCategoryInfo>
    {
        /// <summary>
        /// Inicializa una nueva instancia de la clase <see cref="CatalogCategoryMapper"/>.
        /// </summary>
        /// <param name="schema">Esquema</param>
        public CatalogCategoryMapper(string schema)
        {
            ToTable("AFW_CATALOGS", schema);
            HasKey(x => x.Id);
            Property(x => x.Id).HasColumnName("CATA_ID");
            Property(x => x.Name).HasColumnName("CATA_NAME");
            Property(x => x.Type).HasColumnName("CATA_TYPE");
        }
    }
}
