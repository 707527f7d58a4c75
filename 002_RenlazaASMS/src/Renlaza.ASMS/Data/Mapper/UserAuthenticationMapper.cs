/*
 * Maps UserAuthenticationInfo to AFW_USERS_AUTHENTICATION in the caller's schema, with one row per
 * UserId holding the access token, lockout state, failed-attempt count and password data.
 */
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.ModelConfiguration;
using Renlaza.ASMS.Entities;

namespace Renlaza.ASMS.Data.Mapper
{
    /// <summary>
    /// Mapper para la entidad <see cref="UserAuthenticationInfo"/>
    /// </summary>
    internal class UserAuthenticationMapper : EntityTypeConfiguration<UserAuthenticationInfo>
    {
        /// <summary>
        /// Se inicializa una nuevo instancia de la clase <see cref="UserAuthenticationMapper"/>
        /// </summary>
        /// <param name="schema"></param>
        public UserAuthenticationMapper(string schema)
        {
            ToTable("AFW_USERS_AUTHENTICATION", schema);
            HasKey(x => x.UserId);

            // DatabaseGeneratedOption.None tells EF that the database does not generate USAU_ID,
            // so code must set UserId before an insert; EF sends whatever value it holds.
            Property(x => x.UserId).HasColumnName("USAU_ID").HasDatabaseGeneratedOption(DatabaseGeneratedOption.None);
            Property(x => x.AccessToken).HasColumnName("USAU_ACCESS_TOKEN");
            Property(x => x.LockedOut).HasColumnName("USAU_IS_LOCKED_OUT");
            Property(x => x.LastLockedOutDate).HasColumnName("USAU_LAST_LOCKED_OUT_DATE");
            Property(x => x.NumberFailedPasswordAttempt).HasColumnName("USAU_NUM_FAIL_PASSWORD_ATTEMPT");
            Property(x => x.Password).HasColumnName("USAU_PASSWORD");
            Property(x => x.PasswordChangeDate).HasColumnName("USAU_PASSWORD_CHANGE_DATE");
            Property(x => x.PasswordSalt).HasColumnName("USAU_PASSWORD_SALT");
            // DaysPasswordExpiration maps to USAU_PASSWORD_EXPIRATION, and the next line maps
            // PasswordChangeRequestDate to USAU_LAST_CHANGE_REQUEST_DATE, column names unlike the
            // property names.
            Property(x => x.DaysPasswordExpiration).HasColumnName("USAU_PASSWORD_EXPIRATION");
            Property(x => x.PasswordChangeRequestDate).HasColumnName("USAU_LAST_CHANGE_REQUEST_DATE");

            // IsLockedOut has no column; only LockedOut is persisted, so a change made through
            // IsLockedOut alone is never saved.
            Ignore(x => x.IsLockedOut);
        }
    }
}
