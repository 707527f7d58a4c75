using Renlaza.QUAMELIO.Data.Context;
using Renlaza.QUAMELIO.Entities;
using Renlaza.ASMS.Data.Access;
using Renlaza.ASMS.Entities;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;

namespace Renlaza.QUAMELIO.Data.Access
{
    /// <summary>
    ///     Entity category closed data access class
    /// </summary>
    public class CategoryClosedDAO : BaseDAO<CategoryClosedInfo, QUAMELIOContext>
    {
        /// <summary>
        ///     Constructor
        /// </summary>
        /// <param name="context">DataBase context</param>
        public CategoryClosedDAO(QUAMELIOContext context)
            : base(context)
        {
        }

        /// <summary>
        /// general condition to filter information
        /// </summary>
        /// <param name="onlyActive">Only active</param>
        /// <param name="type">Type of Service</param>
        /// <param name="serviceId">Service Id</param>
        /// <param name="projectId">Project Id</param>
        /// <returns></returns>
        private Expression<Func<CategoryClosedInfo, bool>> GeneralClause(bool onlyActive, RenlazaType? type, int? serviceId = null, int? projectId = null)
        {
            // Starting from a true predicate lets each optional filter be And-ed on. With no
            // filters, every row matches.
            Expression<Func<CategoryClosedInfo, bool>> clause = x => true;

            if (onlyActive)
            {
                clause = clause.And(x => x.StatusId == 1);
            }

            if (serviceId.HasValue)
            {
                clause = clause.And(x => x.ServiceId == serviceId.Value);
            }

            if (projectId.HasValue)
            {
                // The DbSet is read through the captured context, so the subquery stays inside the
                // same translated query rather than being loaded first.
                clause = clause.And(x => context.ServiceDWLasts.Where(s => s.ProjectId == projectId.Value).Select(s => s.Id).Contains(x.ServiceId.Value));
            }

            if (type.HasValue)
            {
                // A category passes the type filter when at least one CategoryTypes row of that
                // type points at its Id.
                Expression<Func<CategoryClosedInfo, bool>> clauseType = x => context.CategoryTypes.Where(s => s.Type == type.Value).Select(s => s.CategoryId).Contains(x.Id);

                clause = clause.And(clauseType);
            }
            return clause;
        }

        /// <summary>
        /// List all leaves from service
        /// </summary>
        /// <param name="serviceId">Service Id</param>
        /// <returns></returns>
        public List<CategoryClosedInfo> ListLeavesbyService(int serviceId)
        {
            // A leaf is a category of the service whose Id is not the ParentId of any category in
            // that same service.
            return List(x => x.ServiceId == serviceId && !context.CategoriesClosed.Where(y => y.ServiceId == serviceId).Select(y => y.ParentId).Contains(x.Id));
        }

        /// <summary>
        /// List all Roots from service
        /// </summary>
        /// <param name="serviceId">Service Id</param>
        /// <returns></returns>
        public List<CategoryClosedInfo> ListRootbyService(int serviceId)
        {
            // Roots are the categories with no ParentId.
            return List(x => x.ServiceId == serviceId && !x.ParentId.HasValue);
        }

        /// <summary>
        /// List all Children by Id and service
        /// </summary>
        /// <param name="id">Id</param>
        /// <param name="serviceId">Service Id</param>
        /// <returns></returns>
        public List<CategoryClosedInfo> ListChildrenbyService(int id, int serviceId)
        {
            return List(x => x.ServiceId == serviceId && x.ParentId == id);
        }

        /// <summary>
        /// List all by service
        /// </summary>
        /// <param name="serviceId">Service Id</param>
        /// <param name="onlyActive">Only active</param>
        /// <param name="type">Type of Service</param>
        /// <returns></returns>
        public List<CategoryClosedInfo> ListbyService(int serviceId, bool onlyActive, RenlazaType? type = null)
        {
            // No projectId is given, so only the status, service and type filters apply.
            Expression<Func<CategoryClosedInfo, bool>> clause = GeneralClause(onlyActive, type, serviceId);
            return List(clause);
        }


    }
}
