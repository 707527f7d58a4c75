using System.Data.Entity.ModelConfiguration;
using Renlaza.ASMS.Entities;

namespace Renlaza.ASMS.Data.Mapper
{
    /// <summary>
    /// Mapea la entidad <see cref="ProjectGroupInfo"/> (grupos de los proyectos) con la tabla ASMS_PROJECT_GROUP.
    /// </summary>
    internal class ProjectGroupMapper : EntityTypeConfiguration<ProjectGroupInfo>
    {
        /// <summary>
        /// Constructor del mapper de ProjectGroupInfo.
        /// </summary>
        /// <param name="schema">Esquema de la base de datos.</param>
        public ProjectGroupMapper(string schema)
        {
            ToTable("ASMS_PROJECT_GROUP", schema);

            HasKey(x => new { x.GroupId, x.ProjectId, x.Type });
            Property(x => x.GroupId).HasColumnName("GROUP_ID");
            Property(x => x.ProjectId).HasColumnName("PROJECT_ID");
            Property(x => x.Type).HasColumnName("ITEM_TYPE_ID");
            Property(x => x.ProfileId).HasColumnName("PROFILE_ID");
            Property(x => x.CalendarId).HasColumnName("CALENDAR_ID");
        }
    }
}
