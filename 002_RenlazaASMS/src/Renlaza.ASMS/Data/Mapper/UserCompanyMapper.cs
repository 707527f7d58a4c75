using System.Data.Entity.ModelConfiguration;
using Renlaza.ASMS.Entities;

namespace Renlaza.ASMS.Data.Mapper
{
    /// <summary>
    /// Mapper para la entidad <see cref="UserCompanyInfo"/>
    /// </summary>
    internal class UserCompanyMapper : EntityTypeConfiguration<UserCompanyInfo>
    {
        /// <summary>
        /// Constructor del mapper
        /// </summary>
        /// <param name="schema">Esquema</param>
        public UserCompanyMapper(string schema)
        {
            ToTable("ASMS_USER_VENDOR", schema);
            // CompanyId maps to VENDOR_ID; the key is the company and user pair, so a user is
            // linked to a company once.
            HasKey(x => new { x.CompanyId, x.UserId });
            Property(x => x.CompanyId).HasColumnName("VENDOR_ID");
            Property(x => x.UserId).HasColumnName("USER_ID");
        }
    }
}
