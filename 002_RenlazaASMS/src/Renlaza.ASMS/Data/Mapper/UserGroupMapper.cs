using System.Data.Entity.ModelConfiguration;
using Renlaza.ASMS.Entities;

namespace Renlaza.ASMS.Data.Mapper
{
    /// <summary>
    /// Mapper para la entidad <see cref="UserGroupInfo"/>
    /// </summary>
    internal class UserGroupMapper : EntityTypeConfiguration<UserGroupInfo>
    {
        /// <summary>
        /// Constructor del mapper
        /// </summary>
        /// <param name="schema">Esquema</param>
        public UserGroupMapper(string schema)
        {
            ToTable("AFW_GROUP_USER", schema);
            // The key is the group and user pair, so a user belongs to a group at most once.
            HasKey(x => new { x.GroupId, x.UserId });
            Property(x => x.GroupId).HasColumnName("GROU_ID");
            Property(x => x.UserId).HasColumnName("USER_ID");
        }
    }
}
