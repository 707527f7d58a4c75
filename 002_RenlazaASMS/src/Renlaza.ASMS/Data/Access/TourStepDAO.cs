using System;
using System.Collections.Generic;
using System.Linq;
using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Entities;
using Renlaza.Common.Exceptions;

namespace Renlaza.ASMS.Data.Access
{
    /// <seealso cref="Renlaza.ASMS.Data.Access.BaseDAO{Renlaza.ASMS.Entities.TourStepInfo, Renlaza.ASMS.Data.Context.BaseContext}" />
    public class TourStepDAO : BaseDAO<TourStepInfo, BaseContext>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TourStepDAO"/> class.
        /// </summary>
        /// <param name="context">The context.</param>
        public TourStepDAO(BaseContext context)
            : base(context)
        {
        }

        /// <summary>
        /// Deletes the by tour.
        /// </summary>
        /// <param name="tourId">tour id.</param>
        public void DeletebyTour(int tourId)
        {
            // Only marks the tour's steps as deleted in the context. Nothing reaches the database
            // until the context is saved, and this method does not save it.
            this.context.TourSteps.RemoveRange(this.context.TourSteps.Where(x => x.TourId == tourId));
        }

        /// <summary>
        /// List by Expression
        /// </summary>
        /// <param name="filter">The filter.</param>
        /// <returns>
        /// The tour steps
        /// </returns>
        public override List<TourStepInfo> List(System.Linq.Expressions.Expression<Func<TourStepInfo, bool>> filter = null)
        {
            // A null filter falls back to GeneralClause(), so every step is returned. Sorting by
            // TourId then Order keeps each tour's steps together and in sequence.
            return this.context.TourSteps.Where(filter ?? this.GeneralClause()).OrderBy(x => x.TourId).ThenBy(x => x.Order).ToList();
        }

        /// <summary>
        /// Lists the by tour.
        /// </summary>
        /// <param name="tourId">The tour id.</param>
        /// <returns>
        /// The steps by tour
        /// </returns>
        public List<TourStepInfo> ListbyTour(int tourId)
        {
            return this.List(this.GeneralClause(tourId));
        }

        /// <summary>
        /// Lists the by wizard.
        /// </summary>
        /// <param name="wizardId">The wizard id.</param>
        /// <returns>
        /// The steps by wizard
        /// </returns>
        public List<TourStepInfo> ListbyWizard(int wizardId)
        {
            // The wizard's tours are a subquery inside the filter, not a join. A step therefore
            // comes back once even if its tour is linked to the wizard more than once.
            return this.List(x => this.context.WizardTours.Where(y => y.WizardId == wizardId).Select(y => y.TourId).Contains(x.TourId));
        }

        /// <summary>
        /// Lists the by page.
        /// </summary>
        /// <param name="page">The page.</param>
        /// <returns>
        /// Steps by tour
        /// </returns>
        public List<TourStepInfo> ListbyPage(string page)
        {
            return this.List(x => this.context.Tours.Where(y => y.Page == page).Select(y => y.Id).Contains(x.TourId));
        }

        /// <summary>
        /// Lists the by user.
        /// </summary>
        /// <param name="userId">The user id.</param>
        /// <returns>
        /// Steps of the tours in the user's wizards
        /// </returns>
        public List<TourStepInfo> ListbyUser(int? userId)
        {
            // Two nested subqueries: the user's wizards come from WizardUsers, their tours from
            // WizardTours, and the result is the steps of those tours.
            return this.List(x => this.context.WizardTours.Where(y => this.context.WizardUsers.Where(z => z.UserId == userId).Select(z => z.WizardId).Contains(y.WizardId)).Select(y => y.TourId).Contains(x.TourId));
        }

        /// <summary>
        /// Generals the clause.
        /// </summary>
        /// <param name="tourId">The tour id.</param>
        /// <returns>
        /// the expression
        /// </returns>
        public System.Linq.Expressions.Expression<Func<TourStepInfo, bool>> GeneralClause(int? tourId = null)
        {
            // Starts as always true so conditions can be appended with And. With no tourId it
            // matches every step.
            System.Linq.Expressions.Expression<Func<TourStepInfo, bool>> expressionFilter = x => true;

            if (tourId.HasValue)
            {
                expressionFilter = expressionFilter.And(x => x.TourId == tourId.Value);
            }

            return expressionFilter;
        }

        /// <summary>
        /// Gets the order.
        /// </summary>
        /// <param name="tourId">The tour id.</param>
        /// <returns>The max order of the tour's steps, or 0</returns>
        public int GetOrder(int tourId)
        {
            var order = 0;
            try
            {
                // This is the highest Order among the tour's steps. Any exception from the query
                // goes to ExceptionHandler, and the method then returns 0.
                int? maxOrder = this.context.TourSteps.Where(x => x.TourId == tourId).Max(x => x.Order);

                if (maxOrder.HasValue)
                {
                    order = maxOrder.Value;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(ex);
            }

            return order;
        }
    }
}
