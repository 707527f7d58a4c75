using System.Data.Entity.ModelConfiguration;
using Renlaza.ASMS.Entities;

namespace Renlaza.ASMS.Data.Mapper
{
    /// <summary>
    /// Clase UserCIClosedMapper
    /// </summary>
    internal class UserCIClosedMapper : EntityTypeConfiguration<UserCIClosedInfo>
    {
        /// <summary>
        /// Constructor UserCIClosedMapper
        /// </summary>
        /// <param name="schema">
        /// Esquema de base de datos a usar
        /// </param>
        public UserCIClosedMapper(string schema)
        {
            ToTable("CMDB_CI_USER_CLOSED", schema);
            // The key order is CiId then UserId, and Find takes its values in that order. Each CI
            // and user pair can be stored only once.
            HasKey(userCIClosed => new { userCIClosed.CiId, userCIClosed.UserId });
            Property(userCIClosed => userCIClosed.CiId)
                .HasColumnName("FL_INT_CI_ID");
            Property(userCIClosed => userCIClosed.UserId)
                .HasColumnName("FL_INT_USER_ID");
        }
    }
}
