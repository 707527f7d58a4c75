using System.Data.Entity.ModelConfiguration;
using Renlaza.ASMS.Entities;

namespace Renlaza.ASMS.Data.Mapper
{
    /// <summary>
    /// Mapea la entidad <see cref="ProjectUserInfo"/> (usuarios de los proyectos) con la tabla ASMS_PROJECT_USER.
    /// </summary>
    internal class ProjectUserMapper : EntityTypeConfiguration<ProjectUserInfo>
    {
        /// <summary>
        /// Constructor del mapper de ProjectUserInfo.
        /// </summary>
        /// <param name="schema">Esquema de la base de datos.</param>
        public ProjectUserMapper(string schema)
        {
            ToTable("ASMS_PROJECT_USER", schema);

            HasKey(x => new { x.UserId, x.ProjectId, x.Type });
            Property(x => x.UserId).HasColumnName("USER_ID");
            Property(x => x.ProjectId).HasColumnName("PROJECT_ID");
            Property(x => x.Type).HasColumnName("ITEM_TYPE_ID");
            Property(x => x.ProfileId).HasColumnName("PROFILE_ID");
            Property(x => x.CalendarId).HasColumnName("CALENDAR_ID");
        }
    }
}
