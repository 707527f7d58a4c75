using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Entities;
using System.Linq;

namespace Renlaza.ASMS.Data.Access
{
    /// <summary>
    /// Class WizardUserDAO
    /// </summary>
    /// <seealso cref="Renlaza.ASMS.Data.Access.BaseDAO{Renlaza.ASMS.Entities.WizardUserInfo, BaseContext}" />
    public class WizardUserDAO : BaseDAO<WizardUserInfo, BaseContext>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WizardUserDAO"/> class.
        /// </summary>
        /// <param name="context">The context.</param>
        public WizardUserDAO(BaseContext context) : base(context)
        {
        }

        /// <summary>
        /// Gets the by user.
        /// </summary>
        /// <param name="userId">The user identifier.</param>
        /// <returns></returns>
        public WizardUserInfo GetbyUser(int? userId)
        {
            // Only open rows, those with no EndDate, are considered. With no ordering, any one of
            // several open rows may be returned, and null is returned when there is none.
            return context.WizardUsers.Where(x => x.UserId == userId && x.EndDate == null).FirstOrDefault();
        }

    }
}
