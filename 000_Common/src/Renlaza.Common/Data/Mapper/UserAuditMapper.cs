using System.Data.Entity.ModelConfiguration;
using Renlaza.Common.Entities;

namespace Renlaza.Common.Data.Mapper
{
    /// <summary>
    /// Mapper para la entidad <see cref="UserAuditInfo"/>
    /// </summary>
    public class UserAuditMapper : EntityTypeConfiguration<UserAuditInfo>
    {
        /// <summary>
        /// Inicializa una nueva instancia de la clase <see cref="UserAuditMapper"/>.
        /// </summary>
        /// <param name="schema">Esquema</param>
        public UserAuditMapper(string schema)
        {
            ToTable("AFW_AUDIT", schema);
            HasKey(x => x.Id);
            Property(x => x.Id).HasColumnName("AUDI_ID");
            Property(x => x.Application).HasColumnName("AUDI_APPLICATION_ID");
            Property(x => x.UserId).HasColumnName("AUDI_USER_ID");
            Property(x => x.PermissionId).HasColumnName("AUDI_PERMISSION_ID");
            Property(x => x.StartDate).HasColumnName("AUDI_START_DATE");
            Property(x => x.Additional).HasColumnName("AUDI_ADDITIONAL");
        }
    }
}
