using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Exceptions;

namespace Renlaza.ASMS.Data.Access
{
    /// <summary>
    /// Accessor to the USER_COMPANIESInfo table.
    /// </summary>
    public class UserCompanyDAO : BaseDAO<UserCompanyInfo, BaseContext>
    {
        /// <summary>
        /// Constructor of the class.
        /// </summary>
        /// <param name="context">context</param>
        public UserCompanyDAO(BaseContext context)
            : base(context)
        { }
        #region Custom Methods
        /// <summary>
        /// Allow insert a record by user id and company id.
        /// </summary>
        /// <param name="userId">The user identifier.</param>
        /// <param name="companyId">The company identifier.</param>
        public void Add(int userId, int companyId)
        {
            // Builds a link row holding only the user and company ids and passes it to the
            // inherited Add.
            this.Add(new UserCompanyInfo { CompanyId = companyId, UserId = userId });
        }

        /// <summary>
        /// Allow delete a record by user id and company id.
        /// </summary>
        /// <param name="userId">the user identification.</param>
        /// <param name="companyId">the company id.</param>
        public void Delete(int userId, int companyId)
        {
            // Same pairing for removal: only the two ids are set on the instance handed to the
            // inherited Delete.
            this.Delete(new UserCompanyInfo { CompanyId = companyId, UserId = userId });
        }
        #endregion Custom Methods
    }
}
