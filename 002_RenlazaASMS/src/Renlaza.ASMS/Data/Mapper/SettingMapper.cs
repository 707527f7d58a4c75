/*
 * Maps setting entities to ASMS_SETTINGS in the given schema, storing a key, value, description,
 * type, application and project per row, while FieldType is left out of the model.
 */
using Renlaza.ASMS.Entities;
using System.Data.Entity.ModelConfiguration;

namespace Renlaza.ASMS.Data.Mapper
{
    /// <summary>
    /// Clase SettingMapper
    /// </summary>
    internal class SettingMapper : EntityTypeConfiguration<SettingInfo>
    {
        /// <summary>
        /// Constructor SettingMapper.
        /// </summary>
        /// <param name="schema">Esquema de base de datos a usar.</param>
        public SettingMapper(string schema)
        {
            ToTable("ASMS_SETTINGS", schema);
            // Id
            HasKey(setting => setting.Id);
            Property(setting => setting.Id)
                .HasColumnName("SETT_ID");
            Property(setting => setting.AppCode)
                .HasColumnName("SETT_APPLICATION_ID");
            Property(setting => setting.Description)
                .HasColumnName("SETT_DESCRIPTION");
            Property(setting => setting.Key)
                .HasColumnName("SETT_KEY");
            Property(setting => setting.ProjectId)
                .HasColumnName("SETT_PROJECT_ID");
            Property(setting => setting.Value)
                .HasColumnName("SETT_VALUE");
            // Type is the persisted field, held in SETT_TYPE_ID. FieldType has no column, so EF
            // neither loads nor saves it, and it carries only what the entity derives or is given.
            Property(setting => setting.Type)
                .HasColumnName("SETT_TYPE_ID");
            Ignore(setting => setting.FieldType);
        }
    }
}
