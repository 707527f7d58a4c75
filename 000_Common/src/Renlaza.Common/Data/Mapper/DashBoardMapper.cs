/*
 * Maps the dashboard entity onto table AFW_DASHBOARDS in the schema passed in by the caller, with
 * DASH_ID as the key and one DASH_ column for each mapped property.
 */
using System.Data.Entity.ModelConfiguration;
using Renlaza.Common.Entities;

namespace Renlaza.Common.Data.Mapper
{
    /// <summary>
    /// Mapper para la entidad <see cref="DashBoardInfo"/>
    /// </summary>
    public class DashBoardMapper : EntityTypeConfiguration<DashBoardInfo>
    {
        /// <summary>
        /// Inicializa una nueva instancia de la clase <see cref="DashBoardMapper"/>.
        /// </summary>
        /// <param name="schema">Esquema</param>
        public DashBoardMapper(string schema)
        {
            ToTable("AFW_DASHBOARDS", schema);
            HasKey(x => x.Id);
            Property(x => x.Id).HasColumnName("DASH_ID");
            Property(x => x.Name).HasColumnName("DASH_NAME");
            Property(x => x.Description).HasColumnName("DASH_DESCRIPTION");
            Property(x => x.IsActive).HasColumnName("DASH_IS_ACTIVE");
            // Frecuency is spelled this way in both the property and the column name. If the
            // property is renamed, this column name must stay as it is.
            Property(x => x.Frecuency).HasColumnName("DASH_FRECUENCY");
            Property(x => x.Definition).HasColumnName("DASH_DEFINITION");
            Property(x => x.FolderId).HasColumnName("DASH_FOLDER_ID");
            Property(x => x.Order).HasColumnName("DASH_ORDER");
        }
    }
}
