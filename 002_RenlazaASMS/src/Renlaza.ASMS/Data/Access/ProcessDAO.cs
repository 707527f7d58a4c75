/*
 * Queries and deletes ProcessInfo records through a base data-access class, adding text search and
 * filters built from project and service link tables. Every query method funnels through the
 * overridden List, which passes a predicate to the base class and then sorts the returned list by
 * Name. Search predicates from WhereClause are joined with link-table membership predicates
 * through And.
 */
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Entities;

namespace Renlaza.ASMS.Data.Access
{
    public class ProcessDAO : BaseDAO<ProcessInfo, BaseContext>
    {
        #region Builder
        public ProcessDAO(BaseContext context)
            : base(context)
        {
        }
        #endregion

        #region Public Methods
        public void Delete(int id)
        {
            // Only Id is set on the stub entity handed to the base Delete overload.
            Delete(new ProcessInfo()
            {
                Id = id
            });
        }

        public override List<ProcessInfo> List(Expression<System.Func<ProcessInfo, bool>> filter = null)
        {
            // Sorting runs in memory on the list the base class returns, so each caller gets Name
            // order.
            return base.List(filter).OrderBy(x => x.Name).ToList();
        }

        private Expression<System.Func<ProcessInfo, bool>> WhereClause(string text)
        {
            // A null filter throws here. Example: "  pay " becomes "PAY", which matches a Name
            // such as "Payroll".
            text = text.Trim().ToUpper();
            return x => x.Name.ToUpper().Contains(text) || x.Description.ToUpper().Contains(text);
        }

        public List<ProcessInfo> Search(string filter)
        {
            return List(WhereClause(filter));
        }
        public List<ProcessInfo> ListbyProject(int projectId)
        {
            // Keeps processes whose Id appears among the ProcessId values linked to projectId.
            return List(x => context.ProcessProjects.Where(y => y.ProjectId == projectId).Select(y => y.ProcessId).Contains(x.Id));
        }
        public List<ProcessInfo> SearchbyProject(string filter, int projectId)
        {
            Expression<System.Func<ProcessInfo, bool>>  c = x => context.ProcessProjects.Where(y => y.ProjectId == projectId).Select(y => y.ProcessId).Contains(x.Id);
            return List(WhereClause(filter).And(c));
        }
        public List<ProcessInfo> SearchnoProject(string filter, int projectId)
        {
            // The negated subquery keeps matching processes not yet linked to the project.
            Expression<System.Func<ProcessInfo, bool>> c = x => !context.ProcessProjects.Where(y => y.ProjectId == projectId).Select(y => y.ProcessId).Contains(x.Id);
            return List(WhereClause(filter).And(c));
        }
        public List<ProcessInfo> ListbyService(int serviceId)
        {
            return List(x => context.ServiceProcessOpeneds.Where(y => y.ParentId == serviceId).Select(y => y.ChildId).Contains(x.Id));
        }

        public List<ProcessInfo> ListbyClosedService(int serviceId)
        {
            return List(x => context.ServiceProcessCloseds.Where(y => y.ParentId == serviceId).Select(y => y.ChildId).Contains(x.Id));
        }
        public List<ProcessInfo> SearchnoService(string filter, int projectId, int serviceId)
        {
            // Keeps processes that belong to the project but are not yet opened under the service.
            Expression<System.Func<ProcessInfo, bool>> c = x => !context.ServiceProcessOpeneds.Where(y => y.ParentId == serviceId).Select(y => y.ChildId).Contains(x.Id) && context.ProcessProjects.Where(y => y.ProjectId == projectId).Select(y => y.ProcessId).Contains(x.Id);
            return List(WhereClause(filter).And(c));
        }

        #endregion
    }
}
