using System.Data.Entity.ModelConfiguration;
using Renlaza.Common.Entities;

namespace Renlaza.Common.Data.Mapper
{
    /// <summary>
    /// Mapper para la entidad <see cref="AlertInfo"/>
    /// </summary>
    public class AlertMapper : EntityTypeConfiguration<AlertInfo>
    {
        /// <summary>
        /// Inicializa una nueva instancia de la clase <see cref="AlertMapper"/>.
        /// </summary>
        /// <param name="schema">Esquema</param>
        public AlertMapper(string schema)
        {
            ToTable("AFW_ALERTS", schema);
            HasKey(x => x.Id);
            Property(x => x.Id).HasColumnName("ALER_ID");
            Property(x => x.CategoryId).HasColumnName("ALER_CATEGORY_ID");
            Property(x => x.ItemId).HasColumnName("ALER_ITEM_ID");
            Property(x => x.Title).HasColumnName("ALER_TITLE");
            Property(x => x.Description).HasColumnName("ALER_DESCRIPTION");
            Property(x => x.Detail).HasColumnName("ALER_DETAIL");
            Property(x => x.Severity).HasColumnName("ALER_SEVERITY");
            Property(x => x.Status).HasColumnName("ALER_STATUS");
        }
    }
}
