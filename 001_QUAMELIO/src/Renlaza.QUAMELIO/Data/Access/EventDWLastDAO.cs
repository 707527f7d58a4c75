/*
 * Reads the latest-state event rows (EventDWLastInfo) through an Entity Framework context, either
 * as a plain list or joined to relation records. The database query always projects into an
 * anonymous type first, then ListToList loads the rows, and only then are EventDWLastInfo objects
 * built in memory. The context field comes from the EventDAO base class and is set by the
 * constructor. The filtered List overload reads context.EventDWLasts and hands that query to the
 * IQueryable overload.
 */
using Renlaza.QUAMELIO.Entities;
using System.Collections.Generic;
using System.Linq;
using Renlaza.QUAMELIO.Data.Context;
using Renlaza.ASMS.Entities;
using Renlaza.Common.Exceptions;
using Renlaza.ASMS.Exceptions;
using System.Data.Entity;

namespace Renlaza.QUAMELIO.Data.Access
{    
    /// <summary>
    /// DAO Class for entity <code>EventDWLastInfo</code>
    /// </summary>
    public class EventDWLastDAO : EventDAO<EventDWLastInfo>
    {
        /// <summary>
        /// Hands the context to the base class, which keeps it as the context field used by the
        /// relation joins and by the filtered List overload.
        /// </summary>
        public EventDWLastDAO(QUAMELIOContext context) : base(context)
        {
        }
               
        /// <summary>
        /// Selects only the listed columns in SQL through an anonymous type, because LINQ to
        /// Entities cannot construct a mapped entity inside a query. Rows are materialized by
        /// ToList and then copied into new EventDWLastInfo objects. The column Identifier travels
        /// as Subject and is written back to Identifier, and ReasonId and ReasonName keep their
        /// defaults.
        /// </summary>
        public override List<EventDWLastInfo> List(IQueryable<EventDWLastInfo> query)
        {
            return query.Select(x => new { Id = x.Id, Subject = x.Identifier, Description = x.Description, Type = x.Type, StateId = x.StateId, StateName = x.StateName, StringStatusColor = x.StringStatusColor, SourceName = x.SourceName, MachineName = x.MachineName, LogName = x.LogName, CreatedDate = x.CreatedDate }).ToList().Select(z => { return new EventDWLastInfo() { Id = z.Id, Identifier = z.Subject, Description = z.Description, Type = z.Type, StateId = z.StateId, StateName = z.StateName, StringStatusColor = z.StringStatusColor, SourceName = z.SourceName, MachineName = z.MachineName, LogName = z.LogName, CreatedDate = z.CreatedDate }; }).ToList<EventDWLastInfo>();
        }
        /// <summary>
        /// Inner-joins each event to relations where it is the ParentId, then to RelationTypes on
        /// TypeId, taking ReasonName from the type's SourceName. Events with no matching relation
        /// are dropped, and each match yields its own row. For example, event 5 that is the parent
        /// in two relations of types 1 and 2 comes back twice, once with ReasonId 1 and once with
        /// ReasonId 2. No ordering is applied.
        /// </summary>
        public override List<EventDWLastInfo> ListbyChild(IQueryable<EventDWLastInfo> query, IQueryable<RelationInfo> relationFilter)
        {
            return query.Join(relationFilter,
                                x => x.Id,
                                y => y.ParentId,
                                (x, y) => new { x, ReasonId = y.TypeId })
                                .Join(context.RelationTypes,
                                       x => x.ReasonId,
                                       y => y.Id,
                                       (x, y) => new
                                       {
                                           x = x.x,
                                           ReasonId = x.ReasonId,
                                           ReasonName = y.SourceName
                                       })
                                .Select(z => new
                                {
                                    Id = z.x.Id,
                                    Subject = z.x.Identifier,
                                    Description = z.x.Description,
                                    Type = z.x.Type,
                                    StateId = z.x.StateId,
                                    StateName = z.x.StateName,
                                    StringStatusColor = z.x.StringStatusColor,
                                    SourceName = z.x.SourceName,
                                    MachineName = z.x.MachineName,
                                    LogName = z.x.LogName,
                                    CreatedDate = z.x.CreatedDate,
                                    ReasonId = z.ReasonId,
                                    ReasonName = z.ReasonName
                                })
                             .ToList().Select(z =>
                                    new EventDWLastInfo()
                                    {
                                        Id = z.Id,
                                        Identifier = z.Subject,
                                        Description = z.Description,
                                        Type = z.Type,
                                        StateId = z.StateId,
                                        StateName = z.StateName,
                                        StringStatusColor = z.StringStatusColor,
                                        SourceName = z.SourceName,
                                        MachineName = z.MachineName,
                                        LogName = z.LogName,
                                        CreatedDate = z.CreatedDate,
                                        ReasonId = z.ReasonId,
                                        ReasonName = z.ReasonName
                                    }
                        ).ToList();
        }



        /// <summary>
        /// Mirrors ListbyChild, but matches the event against relation ChildId and takes ReasonName
        /// from the relation type's TargetName. The same inner-join rules apply: unmatched events
        /// are left out, and one row is returned per matching relation.
        /// </summary>
        public override List<EventDWLastInfo> ListbyParent(IQueryable<EventDWLastInfo> query, IQueryable<RelationInfo> relationFilter)
        {
            return query.Join(relationFilter,
                                x => x.Id,
                                y => y.ChildId,
                                (x, y) => new { x, ReasonId = y.TypeId })
                                .Join(context.RelationTypes,
                                       x => x.ReasonId,
                                       y => y.Id,
                                       (x, y) => new
                                       {
                                           x = x.x,
                                           ReasonId = x.ReasonId,
                                           ReasonName = y.TargetName
                                       })
                                .Select(z => new
                                {
                                    Id = z.x.Id,
                                    Subject = z.x.Identifier,
                                    Description = z.x.Description,
                                    Type = z.x.Type,
                                    StateId = z.x.StateId,
                                    StateName = z.x.StateName,
                                    StringStatusColor = z.x.StringStatusColor,
                                    SourceName = z.x.SourceName,
                                    MachineName = z.x.MachineName,
                                    LogName = z.x.LogName,
                                    CreatedDate = z.x.CreatedDate,
                                    ReasonId = z.ReasonId,
                                    ReasonName = z.ReasonName
                                })
                             .ToList().Select(z =>
                                    new EventDWLastInfo()
                                    {
                                        Id = z.Id,
                                        Identifier = z.Subject,
                                        Description = z.Description,
                                        Type = z.Type,
                                        StateId = z.StateId,
                                        StateName = z.StateName,
                                        StringStatusColor = z.StringStatusColor,
                                        SourceName = z.SourceName,
                                        MachineName = z.MachineName,
                                        LogName = z.LogName,
                                        CreatedDate = z.CreatedDate,
                                        ReasonId = z.ReasonId,
                                        ReasonName = z.ReasonName
                                    }
                        ).ToList();
        }


       

        /// <summary>
        /// Runs under the exception call handler with the business policy and returns every event
        /// that matches the filter, sorted by Identifier.
        /// </summary>
        [ExceptionCallHandler(PolicyType.BusinessPolicy)]
        public override List<EventDWLastInfo> List(System.Linq.Expressions.Expression<System.Func<EventDWLastInfo, bool>> filter = null)
        {
            // A null filter becomes an always-true predicate, so calling List() with no argument
            // returns all rows of EventDWLasts.
            filter = filter ?? (x => true);
            // The sort happens in memory, after the IQueryable overload has already loaded the
            // rows. It therefore uses the default string comparer rather than the database
            // collation. This overload is the only one shown that orders its result.
            return List(context.EventDWLasts.Where(filter)).OrderBy(x => x.Identifier).ToList();           
        }        
    }
}
