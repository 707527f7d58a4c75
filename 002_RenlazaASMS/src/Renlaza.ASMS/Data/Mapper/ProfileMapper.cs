using System.Data.Entity.ModelConfiguration;
using Renlaza.ASMS.Entities;

namespace Renlaza.ASMS.Data.Mapper
{
    /// <summary>
    /// Mapea la entidad <see cref="ProfileInfo"/> (perfiles) con la tabla ASMS_PROFILE.
    /// </summary>
    internal class ProfileMapper : EntityTypeConfiguration<ProfileInfo>
    {
        /// <summary>
        /// Constructor del mapper de ProfileInfo.
        /// </summary>
        /// <param name="schema">Esquema de la base de datos.</param>
        public ProfileMapper(string schema)
        {
            ToTable("ASMS_PROFILE", schema);

            HasKey(x => x.Id);
            Property(x => x.Id).HasColumnName("ID");
            Property(x => x.Name).HasColumnName("NAME");
            Property(x => x.Description).HasColumnName("DESCRIPTION");
        }
    }
}
