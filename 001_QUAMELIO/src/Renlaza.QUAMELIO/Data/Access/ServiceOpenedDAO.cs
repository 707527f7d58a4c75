/*
 * Lists opened services together with their status name and background colour, and finds services
 * in a project that are not yet linked to a given folder, process or parent service. Each search
 * builds an exclusion predicate, combines it with the text predicate from WhereClause, and passes
 * it to List(filter). List(filter) runs the query through List(query), which adds the status data,
 * and then sorts the results by name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Renlaza.QUAMELIO.Data.Context;
using Renlaza.QUAMELIO.Entities;
using Renlaza.ASMS.Data.Access;
using Renlaza.ASMS.Entities;


namespace Renlaza.QUAMELIO.Data.Access
{
    /// <summary>
    /// Class Service Opened
    /// </summary>
    public partial class ServiceOpenedDAO : ServiceDAO<ServiceOpenedInfo>
    {

        /// <summary>
        /// Remotes the get all
        /// </summary>
        /// <param name="query"></param>
        /// <returns></returns>
        public override List<ServiceOpenedInfo> List(IQueryable<ServiceOpenedInfo> query)
        {

            // This is an inner join, so a service whose StateId has no matching Status row is left
            // out of the result.
            return (from se in query
                   join sta in context.Status on se.StateId equals sta.Id
                   select new
                   {
                    // The query first projects into an anonymous type and only builds
                    // ServiceOpenedInfo objects after ToList has run it. Only these six properties
                    // are filled; any others on the results keep their default values.
                    se.Id,
                    se.Name,
                    se.Description,
                    se.StateId,
                    StateName = sta.Name,
                    StringStatusColor = sta.BackgroundColorRgb
                   }).ToList()
                   .Select(y => new ServiceOpenedInfo
                   {
                    Id = y.Id,
                    Name = y.Name,
                    Description = y.Description,
                    StateId = y.StateId,
                    StateName = y.StateName,
                    StringStatusColor = y.StringStatusColor
                   }).ToList();

        }


        /// <summary>
        /// Get List
        /// </summary>
        /// <param name="filter">Filters list properties.</param>
        public override List<ServiceOpenedInfo> List(System.Linq.Expressions.Expression<Func<ServiceOpenedInfo, bool>> filter = null)
        {
            // A null filter becomes an always-true predicate, so calling List() with no argument
            // returns every opened service.
            if (filter == null)
            {
                //Opeation True
                filter = x => true;
            }

            // The sort by Name runs in memory on the list that List(query) has already built.
            return List(context.ServiceOpened.Where(filter))
            .OrderBy(x => x.Name).ToList();
        }

        /// <summary>
        /// Search
        /// </summary>
        /// <param name="filter"></param>
        /// <param name="projectId"></param>
        public List<ServiceOpenedInfo> SearchnoFolder( string filter,int projectId, int folderId)
        {
            // This keeps the project's services whose Id is not already an ItemId of a ServiceSelf
            // item in the given folder.
            Expression<Func<ServiceOpenedInfo, bool>> queryNoFolder =
                x => x.ProjectId == projectId
                && !context.FolderItemOpeneds
                .Where(f => f.FolderId == folderId && f.Type == RenlazaType.ServiceSelf)
                .Select(f => f.ItemId)
                .Contains(x.Id);

            return List(queryNoFolder.And(WhereClause(filter)));
        }


             /// <summary>
        /// Search
        /// </summary>
        /// <param name="filter"></param>
        /// <param name="projectId"></param>
        public List<ServiceOpenedInfo> SearchnoProcess( string filter,int projectId, int processId, int relationId)
        {
            // This drops services that already appear as ParentId with this process as ChildId
            // under the given relation type.
            Expression<Func<ServiceOpenedInfo, bool>> queryNoFolder =
                x => x.ProjectId == projectId
                && !context.ServiceProcessOpeneds
                .Where(y => y.ChildId == processId && y.TypeId == relationId)
                .Select(y=>y.ParentId)
                .Contains(x.Id);

            return List(WhereClause(filter).And(queryNoFolder));
        }


        /// <summary>
        /// Search
        /// </summary>
        /// <param name="filter"></param>
        /// <param name="projectId"></param>
        /// <param name="serviceId"></param>
        /// <param name="relationId"></param>
        public List<ServiceOpenedInfo> SearchnoService( string filter,int projectId, int serviceId,
         int relationId)
        {
            // For serviceId 5 and relationId 2, a row (Parent 5, Child 7, Type 2) excludes 7, a
            // row with Type 3 does not, and service 5 itself is always excluded.
            Expression<Func<ServiceOpenedInfo, bool>> queryNoFolder =
                x => x.Id != serviceId &&  x.ProjectId == projectId
                && !context.ServiceSelfOpeneds
                .Where(f =>f.ParentId == serviceId && f.TypeId == relationId)
                .Select(f => f.ChildId)
                .Contains(x.Id);
            return List(queryNoFolder.And(WhereClause(filter)));
        }
    }
}
