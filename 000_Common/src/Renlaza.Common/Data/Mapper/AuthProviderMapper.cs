/*
 * Maps the authentication provider entity onto table AFW_AUTH_PROVIDERS in the given schema, one
 * column per property. The server name and authentication type sit in the provider's Settings but
 * are stored in the same row; UserImporter reads these two values to open its LDAP connection.
 */
using System.Data.Entity.ModelConfiguration;
using Renlaza.Common.Entities;

namespace Renlaza.Common.Data.Mapper
{
    /// <summary>
    /// Mapper para la entidad <see cref="AuthProviderInfo"/>
    /// </summary>
    public class AuthProviderMapper : EntityTypeConfiguration<AuthProviderInfo>
    {
        /// <summary>
        /// Inicializa una nueva instancia de la clase <see cref="AuthProviderMapper"/>.
        /// </summary>
        /// <param name="schema">Esquema</param>
        public AuthProviderMapper(string schema)
        {
            ToTable("AFW_AUTH_PROVIDERS", schema);
            HasKey(x => x.Id);
            Property(x => x.Id).HasColumnName("AUPR_ID");
            Property(x => x.Name).HasColumnName("AUPR_NAME");
            Property(x => x.Server).HasColumnName("AUPR_SERVER");
            Property(x => x.AuthType).HasColumnName("AUPR_TYPE");
            // Settings is mapped as a complex type, so its fields become columns of this row
            // rather than a separate table.
            Property(x => x.Settings.ServerName).HasColumnName("AUPR_SERVER_NAME");
            Property(x => x.Settings.AuthType).HasColumnName("AUPR_AUTH_TYPE");
            Property(x => x.MaxInvalidPasswordAttempt).HasColumnName("AUPR_MAX_INVALID_PASSWORD_ATTEMPT");
            Property(x => x.Enabled).HasColumnName("AUPR_ENABLED");
        }
    }
}
