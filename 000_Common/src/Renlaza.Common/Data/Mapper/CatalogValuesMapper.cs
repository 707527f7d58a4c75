using System.Data.Entity.ModelConfiguration;
using Renlaza.Common.Entities;

namespace Renlaza.Common.Data.Mapper
{
    /// <summary>
    /// Mapper para la entidad <see cref="CatalogValuesInfo"/>
    /// </summary>
    public class CatalogValuesMapper : EntityTypeConfiguration<CatalogValuesInfo>
    {
        /// <summary>
        /// Inicializa una nueva instancia de la clase <see cref="CatalogValuesMapper"/>.
        /// </summary>
        /// <param name="schema">Esquema</param>
        public CatalogValuesMapper(string schema)
        {
            ToTable("AFW_CATALOG_VALUES", schema);
            HasKey(x => x.Id);
            Property(x => x.Id).HasColumnName("CAVA_ID");
            Property(x => x.CatalogId).HasColumnName("CAVA_CATALOG_ID");
            Property(x => x.ParentId).HasColumnName("CAVA_PARENT_ID");
            Property(x => x.Key).HasColumnName("CAVA_KEY");
            Property(x => x.Value).HasColumnName("CAVA_VALUE");
            Property(x => x.Status).HasColumnName("CAVA_STATUS");
            Property(x => x.Order).HasColumnName("CAVA_ORDER");
        }
    }
}
