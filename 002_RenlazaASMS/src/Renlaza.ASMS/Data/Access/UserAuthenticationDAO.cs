using System;
using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Entities;

namespace Renlaza.ASMS.Data.Access
{
    /// <summary>
    /// Accessor to the USER_AUTHENTICATIONInfo table.
    /// </summary>
    public class UserAuthenticationDAO : BaseDAO<UserAuthenticationInfo, BaseContext>
    {

        /// <summary>
        /// Constructor of the class.
        /// </summary>
        /// <param name="context">context</param>
        public UserAuthenticationDAO(BaseContext context)
            : base(context)
        { }
        #region Custom Methods

        /// <summary>
        /// Allow insert a record.
        /// </summary>
        /// <param name="userId">the user identification.</param>
        public void Add(int userId)
        {
            // Starts the user with zero failed attempts and not locked out. The change date uses
            // local time from DateTime.Now, not UTC.
            this.Add(new UserAuthenticationInfo
            {
                UserId = userId,
                AccessToken = "",
                Password = "",
                PasswordSalt = "",
                PasswordChangeDate = DateTime.Now,
                NumberFailedPasswordAttempt = 0,
                IsLockedOut = false
            });
        }
        /// <summary>
        /// Allow delete a record by user id.
        /// </summary>
        /// <param name="userId">the user identification.</param>
        public void Delete(int userId)
        {
            // Only UserId is set on this instance, so the user id alone picks the row. Every other
            // field stays at its default.
            this.Delete(new UserAuthenticationInfo
            {
                UserId = userId
            });
        }
        #endregion Custom Methods
    }
}
