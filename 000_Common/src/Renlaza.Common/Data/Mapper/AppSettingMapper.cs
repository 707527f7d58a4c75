using System.Data.Entity.ModelConfiguration;
using Renlaza.Common.Entities;

namespace Renlaza.Common.Data.Mapper
{
    /// <summary>
    /// Mapper para la entidad <see cref="AppSettingInfo"/>
    /// </summary>
    public class AppSettingMapper : EntityTypeConfiguration<AppSettingInfo>
    {
        /// <summary>
        /// Inicializa una nueva instancia de la clase <see cref="AppSettingMapper"/>.
        /// </summary>
        /// <param name="schema">Esquema</param>
        public AppSettingMapper(string schema)
        {
            ToTable("AFW_SETTINGS", schema);
            HasKey(x => x.Id);
            Property(x => x.Id).HasColumnName("SETT_ID");
            Property(x => x.AppCode).HasColumnName("SETT_APPLICATION_ID");
            Property(x => x.Key).HasColumnName("SETT_KEY");
            Property(x => x.Value).HasColumnName("SETT_VALUE");
            Property(x => x.Description).HasColumnName("SETT_DESCRIPTION");
            Property(x => x.ProjectId).HasColumnName("SETT_PROJECT_ID");
        }
    }
}
