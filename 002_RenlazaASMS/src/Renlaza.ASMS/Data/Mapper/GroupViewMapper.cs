using System.Data.Entity.ModelConfiguration;
using Renlaza.ASMS.Entities;

namespace Renlaza.ASMS.Data.Mapper
{
    /// <summary>
    /// Mapea la entidad <see cref="GroupViewInfo"/> (vistas de los grupos) con la tabla ASMS_GROUP_VIEW.
    /// </summary>
    internal class GroupViewMapper : EntityTypeConfiguration<GroupViewInfo>
    {
        /// <summary>
        /// Constructor del mapper de GroupViewInfo.
        /// </summary>
        /// <param name="schema">Esquema de la base de datos.</param>
        public GroupViewMapper(string schema)
        {
            ToTable("ASMS_GROUP_VIEW", schema);

            HasKey(x => new { x.GroupId, x.ViewId });
            Property(x => x.GroupId).HasColumnName("GROUP_ID");
            Property(x => x.ViewId).HasColumnName("VIEW_ID");
        }
    }
}
