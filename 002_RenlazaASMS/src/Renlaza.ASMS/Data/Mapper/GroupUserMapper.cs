using System.Data.Entity.ModelConfiguration;
using Renlaza.ASMS.Entities;

namespace Renlaza.ASMS.Data.Mapper
{
    /// <summary>
    /// Mapea la entidad <see cref="GroupUserInfo"/> (supervisores de los grupos) con la tabla ASMS_GROUP_SUPERVISOR.
    /// </summary>
    internal class GroupUserMapper : EntityTypeConfiguration<GroupUserInfo>
    {
        /// <summary>
        /// Constructor del mapper de GroupUserInfo.
        /// </summary>
        /// <param name="schema">Esquema de la base de datos.</param>
        public GroupUserMapper(string schema)
        {
            ToTable("ASMS_GROUP_SUPERVISOR", schema);

            HasKey(x => new { x.GroupId, x.UserId });
            Property(x => x.GroupId).HasColumnName("GROUP_ID");
            Property(x => x.UserId).HasColumnName("USER_ID");
        }
    }
}
