/*
 * Reads tours for an EF-style context and shapes them for listing, searching and wizard/user
 * views, ordered by name or by each tour's position in a wizard. Text searches go through
 * WhereClause into the inherited List, which this class re-sorts by name. The wizard and user
 * listings join Tours to the WizardTours link table and take the link's Order. The user listings
 * then left-join TourUsers so that isActive shows whether a viewing row exists for that wizard
 * assignment.
 */
using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Entities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Renlaza.ASMS.Data.Access
{
    /// <summary>
    /// Class to Manage TourDAO
    /// </summary>
    public class TourDAO : BaseDAO<TourInfo, BaseContext>
    {
        /// <summary>
        /// Initializes a new instance of the TourDAO class
        /// </summary>
        public TourDAO(BaseContext context) : base(context) { }

        /// <summary>
        /// List tour
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        public override List<TourInfo> List(System.Linq.Expressions.Expression<Func<TourInfo, bool>> filter = null)
        {
            // The sort runs on the list the base returns, so any filter passed in is applied
            // before ordering by Name.
            return base.List(filter).OrderBy(x => x.Name).ToList();
        }
        /// <summary>
        /// Search Tour
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        public List<TourInfo> Search(string filter)
        {
            // The filter must not be null, because WhereClause trims it.
            return List(WhereClause(filter));
        }
        /// <summary>
        /// Search Tours not assigned to a Wizard
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        public List<TourInfo> SearchnoWizard(string filter, int wizardId)
        {
            // Keeps text matches whose Id is not among the TourId values linked to wizardId, so
            // tours already in that wizard are left out.
            return List(WhereClause(filter).And(x => !context.WizardTours.Where(y => y.WizardId == wizardId).Select(y => y.TourId).Contains(x.Id))); 
        }
        /// <summary>
        /// List Tour By Page
        /// </summary>
        /// <param name="page"></param>
        /// <returns></returns>
        public List<TourInfo> ListbyPage(string page)
        {
            return List(x => x.Page == page);
        }
        /// <summary>
        /// Listar todos los tours de los wizards de un usuario 
        /// </summary>
        /// <param name="userId">Identificador del usuario</param>
        /// <returns>Listado de tours</returns>
        public List<TourInfo> ListbyUser(int? userId)
        {
            // An inner join, so tours with no wizard link are dropped; a tour linked to several
            // wizards yields one row per link.
            var toursEnabled = context.Tours
                .Join(context.WizardTours,
                x => x.Id,
                y => y.TourId,
                (x, y) => new
                {
                    x,
                    y.Order,
                    y.WizardId
                });

            // Only assignments without an EndDate count as open for the user.
            var wizardsUser = context.WizardUsers
                .Where(y => y.UserId == userId && !y.EndDate.HasValue);

            // Keeps the wizard-user row Id, which is matched against TourUsers.WizardId below.
            var toursWithActiveWizards = toursEnabled
                .Join(wizardsUser,
                x => x.WizardId,
                y => y.WizardId,
                (x, y) => new
                {
                    x,
                    y.Id
                });

            var toursReviewed = context.TourUsers;
            // A left join on the pair (assignment Id, tour Id). For example, tour 5 in a wizard
            // whose open assignment has Id 9 becomes active only if TourUsers has a row with
            // WizardId 9 and TourId 5. More than one such row repeats the tour, and none gives one
            // row with Temp null.
            return toursWithActiveWizards.GroupJoin(toursReviewed,
                x => new { l = x.Id, r = x.x.x.Id },
                y => new { l = y.WizardId, r = (int)y.TourId },
                (x, y) => new
                { x, y = y.DefaultIfEmpty() })
                .SelectMany(z => z.y.Select(m => new
                {
                    z.x,
                    Temp = m.TourId
                }))
                 .OrderBy(z=> z.x.x.Order)
                 .ToList()
                 .Select(z => new TourInfo
                 {
                     Id = z.x.x.x.Id,
                     Description = z.x.x.x.Description,
                     Name = z.x.x.x.Name,
                     isActive = z.Temp.HasValue,
                     Page = z.x.x.x.Page,
                     Order = z.x.x.Order
                 })
                 .ToList();
        }

        /// <summary>
        /// Listar todos los tours de un wizard
        /// </summary>
        /// <param name="wizardId">Identificador del wizard</param>
        /// <returns>Listado de tours</returns>

        public List<TourInfo> ListbyWizard(int wizardId)
        {
            // Only links for this wizard are joined, so every returned tour takes that wizard's
            // Order.
            var toursEnabled = context.Tours
                .Join(context.WizardTours.Where(y => y.WizardId == wizardId),
                x => x.Id,
                y => y.TourId,
                (x, y) => new {
                    x,
                    y.Order
                });

            // Ordering happens in the query and the projection runs after ToList, so isActive here
            // is the tour's own flag, not a per-user value.
            return toursEnabled
                 .OrderBy(z => z.Order)
                 .ToList()
                 .Select(z => new TourInfo
                 {
                     Id = z.x.Id,
                     Description = z.x.Description,
                     Name = z.x.Name,
                     isActive = z.x.isActive,
                     Page = z.x.Page,
                     Order = z.Order
                 })
                 .ToList();
        }

        /// <summary>
        /// Listado de tours para un wizard y un usuario, indicando si ya vió el tour
        /// </summary>
        /// <param name="wizardId">Identificador del wizard</param>
        /// <param name="userId">Identificador de usuario</param>
        /// <returns>Listado de tours</returns>

        public List<TourInfo> ListbyWizardUser(int wizardId, int? userId) {
            var toursEnabled = context.Tours
                .Join(context.WizardTours.Where(y => y.WizardId == wizardId),
                x => x.Id,
                y => y.TourId,
                (x, y) => new {
                    x,
                    y.Order,
                    y.WizardId
                });

            // Keeps TourUsers rows whose WizardId equals the highest WizardUsers Id for this user
            // and wizard, so only that one assignment's views count.
            var toursReviewed = context.TourUsers.Where(x => (int?)x.WizardId == context.WizardUsers.Where(p => p.UserId == userId && p.WizardId == wizardId).Max(p => (int?)p.Id));
            
            // Matches on tour Id alone, since the rows are already limited to one assignment. A
            // tour with a view row gets isActive true, one without gets false, and several view
            // rows repeat it.
            return toursEnabled.GroupJoin(toursReviewed,
                x => (int?)x.x.Id,
                y => y.TourId,
                (x, y) => new
                { x, y = y.DefaultIfEmpty() })
                .SelectMany(z => z.y.Select(m => new
                {
                    z.x,
                    Temp = m.TourId
                }))
                 .OrderBy(z => z.x.Order)
                 .ToList()
                 .Select(z => new TourInfo
                 {
                     Id = z.x.x.Id,
                     Description = z.x.x.Description,
                     Name = z.x.x.Name,
                     isActive = z.Temp.HasValue,
                     Page = z.x.x.Page,
                     Order = z.x.Order
                 })
                 .ToList();
        }

        /// <summary>
        /// Builds a case-insensitive substring test on Name or Description. For example, " park "
        /// becomes "PARK" and matches "Central Park Tour".
        /// </summary>
        private System.Linq.Expressions.Expression<Func<TourInfo, bool>> WhereClause(string text)
        {
            text = text.Trim().ToUpper();
            return x => x.Name.ToUpper().Contains(text) || x.Description.ToUpper().Contains(text);
        }      
    }

}
