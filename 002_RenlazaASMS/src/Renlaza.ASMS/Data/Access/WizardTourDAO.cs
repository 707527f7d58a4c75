using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Entities;
using System.Linq;

namespace Renlaza.ASMS.Data.Access
{
    /// <summary>
    /// Class WizardTourDAO
    /// </summary>
    /// <seealso cref="Renlaza.ASMS.Data.Access.BaseDAO{Renlaza.ASMS.Entities.WizardTourInfo, BaseContext}" />
    public class WizardTourDAO : BaseDAO<WizardTourInfo, BaseContext>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WizardTourDAO"/> class.
        /// </summary>
        /// <param name="context">The context.</param>
        public WizardTourDAO(BaseContext context) : base(context)
        {
        }

        /// <summary>
        /// Deletes the tours of the specified wizard.
        /// </summary>
        /// <param name="wizardId">The wizard identifier.</param>
        public void DeletebyWizard(int wizardId)
        {
            // All tours of the wizard are removed in one save. If the wizard has no tours, nothing
            // is deleted.
            context.WizardTours.RemoveRange(context.WizardTours.Where(x => x.WizardId == wizardId));
            context.SaveChanges();
        }

        /// <summary>
        /// Gets the order.
        /// </summary>
        /// <param name="wizardId">The wizard identifier.</param>
        /// <returns></returns>
        public int GetOrder(int wizardId)
        {
            var result = 0;

            // Max over a nullable Order gives null when the wizard has no tours. That case falls
            // through to 0. For orders 1, 2 and 5 the result is 5, the highest order, not the next
            // free one.
            var order = context.WizardTours.Where(x => x.WizardId == wizardId).Max(x => x.Order);
            if (order != null)
            {
                result = (int)order;
            }
            return result;


        }
    }
}
