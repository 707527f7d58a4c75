using System.Data.Entity.ModelConfiguration;
using Renlaza.ASMS.Entities;

namespace Renlaza.ASMS.Data.Mapper
{
    /// <summary>
    /// Mapea la entidad <see cref="ProjectInfo"/> (proyectos) con la tabla ASMS_PROJECT.
    /// </summary>
    internal class ProjectMapper : EntityTypeConfiguration<ProjectInfo>
    {
        /// <summary>
        /// Constructor del mapper de ProjectInfo.
        /// </summary>
        /// <param name="schema">Esquema de la base de datos.</param>
        public ProjectMapper(string schema)
        {
            ToTable("ASMS_PROJECT", schema);

            HasKey(x => x.Id);
            Property(x => x.Id).HasColumnName("ID");
            Property(x => x.Name).HasColumnName("NAME");
            Property(x => x.Description).HasColumnName("DESCRIPTION");
            Property(x => x.Active).HasColumnName("ACTIVE");
            Property(x => x.UserId).HasColumnName("USER_ID");

            Ignore(x => x.UserName);
            Ignore(x => x.IsActive);
            Ignore(x => x.Settings);
            Ignore(x => x.States);
            Ignore(x => x.Transitions);
            Ignore(x => x.Reasons);
            Ignore(x => x.Fields);
            Ignore(x => x.FieldStatus);
            Ignore(x => x.FieldValues);
            Ignore(x => x.Approvals);
        }
    }
}
