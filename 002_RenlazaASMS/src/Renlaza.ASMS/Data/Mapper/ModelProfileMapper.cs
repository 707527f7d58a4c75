using System.Data.Entity.ModelConfiguration;
using Renlaza.ASMS.Entities;

namespace Renlaza.ASMS.Data.Mapper
{
    /// <summary>
    /// Mapea la entidad <see cref="ModelProfileInfo"/> (perfiles de los modelos) con la tabla ASMS_MODEL_PROFILE.
    /// </summary>
    internal class ModelProfileMapper : EntityTypeConfiguration<ModelProfileInfo>
    {
        /// <summary>
        /// Constructor del mapper de ModelProfileInfo.
        /// </summary>
        /// <param name="schema">Esquema de la base de datos.</param>
        public ModelProfileMapper(string schema)
        {
            ToTable("ASMS_MODEL_PROFILE", schema);

            HasKey(x => x.Id);
            Property(x => x.Id).HasColumnName("ID");
            Property(x => x.Name).HasColumnName("NAME");
            Property(x => x.Description).HasColumnName("DESCRIPTION");
            Property(x => x.Type).HasColumnName("ITEM_TYPE_ID");
            Property(x => x.ModelId).HasColumnName("MODEL_ID");
            Property(x => x.ProjectId).HasColumnName("PROJECT_ID");
        }
    }
}
