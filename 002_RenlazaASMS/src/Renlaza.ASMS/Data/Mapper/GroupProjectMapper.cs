using System.Data.Entity.ModelConfiguration;
using Renlaza.ASMS.Entities;

namespace Renlaza.ASMS.Data.Mapper
{
    /// <summary>
    /// Mapea la entidad <see cref="GroupProjectInfo"/> (perfiles de los grupos en los proyectos) con la tabla ASMS_GROUP_PROJECT.
    /// </summary>
    internal class GroupProjectMapper : EntityTypeConfiguration<GroupProjectInfo>
    {
        /// <summary>
        /// Constructor del mapper de GroupProjectInfo.
        /// </summary>
        /// <param name="schema">Esquema de la base de datos.</param>
        public GroupProjectMapper(string schema)
        {
            ToTable("ASMS_GROUP_PROJECT", schema);

            HasKey(x => new { x.ProjectId, x.GroupId, x.ProfileId });
            Property(x => x.ProjectId).HasColumnName("PROJECT_ID");
            Property(x => x.GroupId).HasColumnName("GROUP_ID");
            Property(x => x.ProfileId).HasColumnName("PROFILE_ID");
        }
    }
}
