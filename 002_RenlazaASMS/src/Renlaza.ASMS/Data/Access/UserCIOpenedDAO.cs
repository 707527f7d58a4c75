using System;
using System.Collections.Generic;
using System.Linq;
using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Entities;
using Renlaza.Common.Exceptions;

namespace Renlaza.ASMS.Data.Access
{
    /// <summary>
    /// Accessor to the userciopenedInfo table.
    /// </summary>
    public class UserCIOpenedDAO : BaseDAO<UserCIOpenedInfo, BaseContext>
    {
        /// <summary>
        /// Constructor of the class.
        /// </summary>
        /// <param name="context">context</param>
        public UserCIOpenedDAO(BaseContext context)
            : base(context)
        { }

        #region Custom Methods
        /// <summary>
        /// Adds a record for the specified user and ci.
        /// </summary>
        /// <param name="userId">The user identifier.</param>
        /// <param name="ciId">The ci identifier.</param>
        public void Add(int userId, int ciId)
        {
            // A record is the pair of user and ci. One user can have many ci records, and one ci
            // can have many user records.
            this.Add(new UserCIOpenedInfo { CiId = ciId, UserId = userId });
        }

        /// <summary>
        /// Deletes the specified user identifier.
        /// </summary>
        /// <param name="userId">The user identifier.</param>
        /// <param name="ciId">The ci identifier.</param>
        public void Delete(int userId, int ciId)
        {
            // Both ids are set, so only that one user-ci pair is targeted.
            this.Delete(new UserCIOpenedInfo { CiId = ciId, UserId = userId });
        }

        /// <summary>
        /// Deletes the specified ci identifier.
        /// </summary>
        /// <param name="ciId">The ci identifier.</param>
        public void DeletebyCI(int ciId)
        {
            try
            {
                // Removes the rows for this ci across every user and saves them in one SaveChanges
                // call. If no rows match, nothing is removed.
                context.UserCIOpeneds.RemoveRange(context.UserCIOpeneds.Where(x => x.CiId == ciId));
                context.SaveChanges();
            }
            catch (Exception ex)
            {
                // Any failure goes to the data-access exception policy, not to the caller.
                ExceptionHandler.HandleException(ex, PolicyType.DataAccess, true);
            }
        }

        /// <summary>
        /// Lists the by ci.
        /// </summary>
        /// <param name="ciId">The ci identifier.</param>
        /// <returns></returns>
        public List<UserCIOpenedInfo> ListbyCI(int ciId)
        {
            // Filters on ci only, so rows from all users come back.
            return List(x => x.CiId == ciId);
        }
        #endregion

    }
}
