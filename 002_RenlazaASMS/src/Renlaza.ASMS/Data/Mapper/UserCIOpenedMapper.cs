using System.Data.Entity.ModelConfiguration;
using Renlaza.ASMS.Entities;

namespace Renlaza.ASMS.Data.Mapper
{
    /// <summary>
    /// Mapper para la entidad <see cref="UserCIOpenedInfo"/>
    /// </summary>
    internal class UserCIOpenedMapper : EntityTypeConfiguration<UserCIOpenedInfo>
    {
        /// <summary>
        /// Constructor del mapper
        /// </summary>
        /// <param name="schema">Esquema</param>
        public UserCIOpenedMapper(string schema)
        {
            ToTable("CMDB_CI_USER", schema);
            // The key is the CI and user pair, so each pair appears once; rows hold only the two
            // ids.
            HasKey(x => new { x.CiId, x.UserId });
            Property(x => x.CiId).HasColumnName("FL_INT_CI_ID");
            Property(x => x.UserId).HasColumnName("FL_INT_USER_ID");
        }
    }
}
