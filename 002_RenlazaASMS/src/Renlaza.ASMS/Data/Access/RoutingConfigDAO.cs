/*
 * Reads and deletes routing configuration rows through the shared context. The general List
 * filters the configurations, then left-joins each one to projects, groups and users to attach
 * their names. It runs the query and copies the nested results into new RoutingConfigInfo objects.
 * The routing-specific List builds a routing-id and case-type filter and passes it to the general
 * List.
 */
using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Exceptions;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Linq.Expressions;

namespace Renlaza.ASMS.Data.Access
{
    /// <summary>
    /// Acceso a datos para la entidad RoutingConfig
    /// </summary>
    public class RoutingConfigDAO : BaseDAO<RoutingConfigInfo, BaseContext>
    {

        /// <summary>
        /// Contructor 
        /// </summary>
        /// <param name="context">Contexto en el cual se realizara las transacciones </param>
        public RoutingConfigDAO(BaseContext context) : base(context)
        {

        }

        /// <summary>
        /// elimina la configuracion de routing
        /// </summary>
        /// <param name="routingConfigId"></param>
        public void Delete(int routingConfigId)
        {
            // Only Id is set on the new instance, so the base Delete gets a stub whose other
            // properties keep their defaults.
            Delete(new RoutingConfigInfo { Id = routingConfigId });
        }

        /// <summary>
        /// Obtiene lista de elementos
        /// </summary>
        /// <returns>Lista de elementos</returns>
        [ExceptionCallHandlerAttribute()]
        public override List<RoutingConfigInfo> List(System.Linq.Expressions.Expression<Func<RoutingConfigInfo, bool>> filter = null)
        {
            if (filter == null)
            {
                // With no filter, an always-true predicate keeps every configuration row.
                filter = x => true;
            }

            var baseQuery = context.RoutingConfigs.Where(filter);

            // GroupJoin plus DefaultIfEmpty and the following SelectMany form a left join, so a
            // configuration without a matching project is still kept.
            var queryProject = baseQuery.GroupJoin(context.Projects, x => x.ProjectId, y => y.Id, (x, z) => new
                               {
                                   x,
                                   z = z.DefaultIfEmpty()
                               });
            var progQueryProject = queryProject.SelectMany(m => m.z.Select(y => new { m.x, ProjectName = y.Name }));

            var queryGroup = progQueryProject.GroupJoin(context.Groups, x => x.x.GroupId, y => y.Id, (x, z) => new
                             {
                                 x,
                                 z = z.DefaultIfEmpty()
                             });
            var progQueryGroup = queryGroup.SelectMany(m => m.z.Select(y => new { m.x, GroupName = y.Name }));

            // Each join wraps the earlier result one level deeper, so the user key is reached as
            // x.x.x.
            var queryUser = progQueryGroup.GroupJoin(context.Users, x => x.x.x.UserId, y => y.Id, (x, z) => new
                            {
                                x,
                                z = z.DefaultIfEmpty()
                            });

            var progQueryUser = queryUser.SelectMany(m => m.z.Select(y => new { m.x, UserName = y.Name }));

            // ToList runs the query first, and the mapping then happens in memory. In the nested
            // result, y.x.x.x is the configuration row, y.x.x holds ProjectName, y.x holds
            // GroupName and y holds UserName.
            return progQueryUser.ToList()
                                .Select(y => new RoutingConfigInfo
                                {
                                    Id = y.x.x.x.Id,
                                    RoutingId = y.x.x.x.RoutingId,
                                    ProjectId = y.x.x.x.ProjectId,
                                    GroupId = y.x.x.x.GroupId,
                                    Balance = y.x.x.x.Balance,
                                    UserId = y.x.x.x.UserId,
                                    CaseType = y.x.x.x.CaseType,
                                    ProjectName = y.x.x.ProjectName,
                                    GroupName = y.x.GroupName,
                                    UserName = y.UserName
                                }).ToList();

        }

        /// <summary>
        /// Obtiene lista de elementos por un routing especifico
        /// </summary>
        /// <param name="routingId"></param>
        /// <returns></returns>
        public List<RoutingConfigInfo> List(int routingId, RenlazaType[] types = null)
        {
            Expression<Func<RoutingConfigInfo, bool>> filter = x => x.RoutingId == routingId;
            if (types != null)
            {
                // Only rows whose CaseType is in types are kept. An empty array therefore returns
                // no rows.
                filter = filter.And(x => types.Contains(x.CaseType.Value));
            }
            else
            {
                // With no types, only rows without a CaseType match. For example, routingId 5
                // returns rows with RoutingId 5 and a null CaseType.
                filter = filter.And(x => !x.CaseType.HasValue);
            }

            return List(filter);
        }
    }
}
