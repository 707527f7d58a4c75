/*
 * Reads open events from the context's OpenedEvents set by building LINQ filter expressions and
 * projecting the matching rows into EventOpenedInfo objects. GeneralClause and AditionalClause,
 * plus the inherited ParsedClause and WhereClause, produce expressions that are combined with And.
 * The combined filter goes to List(filter), which applies it and hands the query to
 * List(IQueryable) for the status join and projection. Each listing method runs its joins in the
 * database, materializes anonymous rows with ToList, and then builds EventOpenedInfo objects in
 * memory, so fields a method does not copy keep their default values.
 */
using System;
using System.Collections.Generic;
using System.Linq.Dynamic;
using Renlaza.QUAMELIO.Data.Context;
using Renlaza.QUAMELIO.Entities;
using Renlaza.ASMS.Exceptions;
using Renlaza.Common.Entities;
using Renlaza.ASMS.Entities;
using System.Linq;
using System.Linq.Expressions;
using Renlaza.ASMS.Data.Access;
using System.Data.Entity;

namespace Renlaza.QUAMELIO.Data.Access
{
    /// <summary>
    /// Data access class for <see cref="EventOpenedInfo"/>
    /// </summary>
    public class EventOpenedDAO : EventDAO<EventOpenedInfo>
    {
        /// <summary>
        /// Ejecuta la inicialización del DAO
        /// </summary>
        /// <param name="context">Contexto de Eventos</param>
        public EventOpenedDAO(QUAMELIOContext context) : base(context)
        {
        }
        /// <summary>
        /// Count Events with Parent Id
        /// </summary>
        /// <param name="recordId"></param>
        /// <param name="logName"></param>
        /// <param name="machineName"></param>
        /// <returns>Return Number Events with Parent Id</returns>
        [ExceptionCallHandler]
        public int CountbyRecordId(string recordId, string machineName, string logName)
        {
            // The whole predicate, including Count, is translated to one SQL count, so no rows are
            // loaded; the result is 0 when no event matches all three values exactly.
            return this.context.OpenedEvents.Where(x => x.RecordId == recordId && x.MachineName == machineName && x.LogName == logName).Count();
        }
        /// <summary>
        /// Gets Aditional Clause for File filter
        /// </summary>
        public override Expression<Func<EventOpenedInfo, bool>> AditionalClause(Expression<Func<FieldDataInfo, bool>> filter)
        {
            // Builds a subquery rather than loading ids: an event passes when its Id appears as
            // ItemId in any FieldOpenedData row that satisfies the given filter. For example, if
            // the filter matches field rows with ItemId 5 and 9, only events 5 and 9 pass.
            return x => context.FieldOpenedData.Where(filter).Select(y => y.ItemId).Contains(x.Id);
        }
        /// <summary>
        /// Gets General Clause for Event filter
        /// </summary>
        protected override Expression<Func<EventOpenedInfo, bool>> GeneralClause(int? projectId, int? userId = null, int? viewId = null, EventType? type = null, int? serviceId = null, RepositoryType repository = RepositoryType.Open)
        {
            // Starts from a match-all expression so each condition below can be appended with And;
            // when no argument applies, the returned filter accepts every event.
            Expression<Func<EventOpenedInfo, bool>> filter = x => true;

            // When viewId equals 4, no project restriction is added even if projectId is given, so
            // that view is not limited to one project.
            if (projectId != null && viewId != 4)
            {
                filter = filter.And(x => x.ProjectId == projectId);
            }

            // A null type adds no condition, so events of every type pass.
            if (type != null)
            {
                filter = filter.And(x => x.Type == type);
            }

            // Only viewId 1 and 2 add a user restriction, and only when userId is set; null, 4 and
            // any other value leave the filter unchanged here.
            switch (viewId)
            {
                case 1:
                    if (userId != null)
                    {
                        // View 1 keeps events whose ResponsibleId equals the user.
                        filter = filter.And(x => x.ResponsibleId == userId);
                    }

                    break;
                case 2:
                    if (userId != null)
                    {
                        // View 2 keeps events whose group is one of the user's groups;
                        // GroupId.Value is translated to the column inside SQL, so events with no
                        // group cannot match the IN list.
                        filter = filter.And(x => context.UserGroups.Where(y => y.UserId == userId).Select(y => y.GroupId).Contains(x.GroupId.Value));
                    }

                    break;
                default:
                    break;
            }

            if (serviceId != null)
            {
                // Keeps events whose CI is one of the CIs listed in SlaCis for the service; events
                // with a null CiId do not match.
                filter = filter.And(x => context.SlaCis.Where(y => y.ServiceId == serviceId).Select(y => y.CiId).Contains(x.CiId.Value));
            }

            return filter;
        }
        /// <summary>
        /// Listado parcial de Events con información extendida
        /// </summary>
        /// <param name="query">Objeto query</param>
        /// <returns>Listado del objeto</returns>
        public override List<EventOpenedInfo> List(IQueryable<EventOpenedInfo> query)
        {
			// The inner join with Status drops any event whose StateId has no Status row.
			// Selecting an anonymous type first is needed because LINQ to Entities cannot
			// construct the mapped EventOpenedInfo type inside a query. The EventOpenedInfo
			// objects are therefore built after ToList in memory.
			return
                (from eve in query
                join sta in this.context.Status on eve.StateId equals sta.Id
                select new
				{
					// Only these columns are fetched; Identifier travels under the alias Subject
					// and is copied back to Identifier in the mapping below.
					eve.Id,
					Subject = eve.Identifier,
					eve.Description,
					eve.Type,
					eve.StateId,
					sta.Name,
					sta.BackgroundColorRgb,
					eve.SourceName,
					eve.MachineName,
					eve.LogName,
					eve.CreatedDate
				}
				).ToList().Select(
					z => new EventOpenedInfo()
						{
							Id = z.Id,
							Identifier = z.Subject,
							Description = z.Description,
							Type = z.Type,
							StateId = z.StateId,
							StateName = z.Name,
							StringStatusColor = z.BackgroundColorRgb,
							SourceName = z.SourceName,
							MachineName = z.MachineName,
							LogName = z.LogName,
							CreatedDate = z.CreatedDate,
						}).ToList();
        }
        /// <summary>
        /// Listado parcial de Events con información extendida
        /// </summary>
        /// <param name="query">Objeto query</param>
        /// <param name="relationFilter">Objeto query of Relation for Child Events</param>
        /// <returns>Listado del objeto</returns>
        public override List<EventOpenedInfo> ListbyChild(IQueryable<EventOpenedInfo> query, IQueryable<RelationInfo> relationFilter)
        {
            // Joins the relation rows in which the listed event is the parent (ParentId) and then
            // the relation type. An event therefore appears once per matching relation, and one
            // with no relation in relationFilter is left out. For example, event 7 as parent in
            // two relations of types 3 and 5 yields two entries, with ReasonId 3 and 5. The
            // relation type's SourceName becomes ReasonName.
            return
                (from eve in query
                 join sta in this.context.Status on eve.StateId equals sta.Id
                 select new
                 {
                     // The whole event row is carried through the joins so the in-memory mapping
                     // can read any of its columns.
                     Eve = eve,
                     sta.Name,
                     sta.BackgroundColorRgb,
                 }).Join(
                    relationFilter,
                    x => x.Eve.Id,
                    y => y.ParentId,
                    (x, y) => new
                    {
                        x.Eve,
                        x.Name,
                        x.BackgroundColorRgb,
                        y.TypeId
                    }).Join(
                    this.context.RelationTypes,
                    x => x.TypeId,
                    y => y.Id,
                    (x, y) => new
                    {
                        x.Eve,
                        x.Name,
                        x.BackgroundColorRgb,
                        x.TypeId,
                        y.SourceName
                    }).ToList().Select(
                    z => new EventOpenedInfo()
                    {
                        Id = z.Eve.Id,
                        Identifier = z.Eve.Identifier,
                        Description = z.Eve.Description,
                        Type = z.Eve.Type,
                        StateId = z.Eve.StateId,
                        StateName = z.Name,
                        StringStatusColor = z.BackgroundColorRgb,
                        SourceName = z.Eve.SourceName,
                        MachineName = z.Eve.MachineName,
                        LogName = z.Eve.LogName,
                        CreatedDate = z.Eve.CreatedDate,
                        ReasonId = z.TypeId,
                        ReasonName = z.SourceName
                    }).ToList();
        }
        /// <summary>
        /// Listado parcial de Events con información extendida
        /// </summary>
        /// <param name="query">Objeto query</param>
        /// <param name="relationFilter">Objeto query of Relation for Parent Events</param>
        /// <returns>Listado del objeto</returns>
        public override List<EventOpenedInfo> ListbyParent(IQueryable<EventOpenedInfo> query, IQueryable<RelationInfo> relationFilter)
        {
            // Mirrors ListbyChild but matches the event against ChildId, so it lists the events on
            // the child side of each relation. ReasonName is taken from the relation type's
            // TargetName instead of SourceName. An event linked as child in several relations
            // appears once for each.
            return
                (from eve in query
                 join sta in this.context.Status on eve.StateId equals sta.Id
                 select new
                 {
                     // The whole event row is carried through the joins, as in ListbyChild.
                     Eve = eve,
                     sta.Name,
                     sta.BackgroundColorRgb,
                 }).Join(
                    relationFilter,
                    x => x.Eve.Id,
                    y => y.ChildId,
                    (x, y) => new
                    {
                        x.Eve,
                        x.Name,
                        x.BackgroundColorRgb,
                        y.TypeId
                    }).Join(
                    this.context.RelationTypes,
                    x => x.TypeId,
                    y => y.Id,
                    (x, y) => new
                    {
                        x.Eve,
                        x.Name,
                        x.BackgroundColorRgb,
                        x.TypeId,
                        y.TargetName
                    }).ToList().Select(
                    z => new EventOpenedInfo()
                    {
                        Id = z.Eve.Id,
                        Identifier = z.Eve.Identifier,
                        Description = z.Eve.Description,
                        Type = z.Eve.Type,
                        StateId = z.Eve.StateId,
                        StateName = z.Name,
                        StringStatusColor = z.BackgroundColorRgb,
                        SourceName = z.Eve.SourceName,
                        MachineName = z.Eve.MachineName,
                        LogName = z.Eve.LogName,
                        CreatedDate = z.Eve.CreatedDate,
                        ReasonId = z.TypeId,
                        ReasonName = z.TargetName
                    }).ToList();
        }
        /// <summary>
        /// Listado parcial de Events
        /// </summary>
        /// <param name="filter">Filtros del objeto</param>
        /// <returns>Listado del objeto seleccionado</returns>
        [ExceptionCallHandler]
        public override List<EventOpenedInfo> List(
            Expression<Func<EventOpenedInfo, bool>> filter = null)
        {
            // A null filter is replaced by a match-all expression, so calling List() returns every
            // open event that has a Status row.
            if (filter == null)
            {
            	filter = x => true;
            }

            // Sorting by CreatedDate ascending happens in memory after the projection, because
            // List(IQueryable) already returns a materialized list.
            return this.List(context.OpenedEvents.Where(filter)).OrderBy(x => x.CreatedDate).ToList();
        }
        /// <summary>
        /// Listado parcial de Events correlacionados
        /// </summary>
        /// <param name="filter">Filtros del objeto Neighborhood RValue</param>
        /// <param name="projectId">Id Project</param>
        /// <returns>Listado del objeto seleccionado</returns>
        [ExceptionCallHandler]
        public List<EventOpenedInfo> ListCorrelated(string filter, int? projectId)
        {
            // ParsedClause, from the base class, turns the filter string into an expression that
            // is ANDed with the project restriction. The result is ordered and loaded straight
            // from OpenedEvents. It does not pass through List(IQueryable), so the status join and
            // its StateName and StringStatusColor mapping are not applied here.
            return this.context.OpenedEvents.Where(this.ParsedClause(filter).And(this.GeneralClause(projectId, repository: RepositoryType.Open))).OrderBy(x => x.CreatedDate).ToList();
        }
        /// <summary>
        /// Detalle de un Event
        /// </summary>
        /// <param name="id">Id Event</param>
        /// <returns>Detalle del objeto seleccionado</returns>
        [ExceptionCallHandler]
        public EventOpenedInfo GetCompleteObject(int id)
        {
            // Status, author, modifier and project are inner joins, so a missing row in any of
            // them makes the method return null. CI, responsible, group, priority
            // (CatalogValues.Value) and reason use GroupJoin with DefaultIfEmpty and SelectMany as
            // left outer joins, and their names come back null in SQL when absent. Each step wraps
            // the previous anonymous object in a new eve property, so the event sits nine eve
            // levels deep. A name is read at the depth of the step that added it; for example,
            // ResponsibleName, added by the sixth step, is y.eve.eve.eve. Inserting a join
            // requires adding one .eve to every deeper path.
            return this.context.OpenedEvents.Where(x => x.Id == id)
                .Join(
                this.context.Status,
                eve => eve.StateId,
                sta => sta.Id,
                (eve, sta) => new
                {
                    eve,
                    StateName = sta.Name,
                    StringStatusColor = sta.BackgroundColorRgb,
                    FinalStatus = sta.Final,
                }).Join(
                this.context.Users,
                eve => eve.eve.AuthorId,
                y => y.Id,
                (eve, y) => new
                {
                    eve,
                    AuthorName = y.Name
                }).Join(
                this.context.Users,
                eve => eve.eve.eve.ModifierId,
                y => y.Id,
                (eve, y) => new
                {
                    eve,
                    ModifierName = y.Name
                }).Join(
                this.context.Projects,
                eve => eve.eve.eve.eve.ProjectId,
                y => y.Id,
                (eve, y) => new
                {
                    eve,
                    ProjectName = y.Name
                }).GroupJoin(
                this.context.CIOpeneds,
                eve => eve.eve.eve.eve.eve.CiId,
                b => b.Id,
                (eve, c) => new
                {
                    eve,
                    c = c.DefaultIfEmpty()
                })
                .SelectMany(
                z => z.c.Select(m => new
                {
                    z.eve,
                    CiName = m.Name
                }))
                .GroupJoin(
                this.context.Users,
                eve => eve.eve.eve.eve.eve.eve.ResponsibleId,
                b => b.Id,
                (eve, c) => new
                {
                    eve,
                    c = c.DefaultIfEmpty()
                })
                .SelectMany(
                z => z.c.Select(m => new
                {
                    z.eve,
                    ResponsibleName = m.Name
                }))
                .GroupJoin(
                this.context.Groups,
                eve => eve.eve.eve.eve.eve.eve.eve.GroupId,
                b => b.Id,
                (eve, c) => new
                {
                    eve,
                    c = c.DefaultIfEmpty()
                })
                .SelectMany(
                z => z.c.Select(m => new
                {
                    z.eve,
                    GroupName = m.Name
                }))
                .GroupJoin(
                this.context.CatalogValues,
                eve => eve.eve.eve.eve.eve.eve.eve.eve.PriorityId,
                b => b.Id,
                (eve, c) => new
                {
                    eve,
                    c = c.DefaultIfEmpty()
                })
                .SelectMany(
                z => z.c.Select(m => new
                {
                    z.eve,
                    PriorityName = m.Value
                }))
                .GroupJoin(
                this.context.Reasons,
                eve => eve.eve.eve.eve.eve.eve.eve.eve.eve.ReasonId,
                b => b.Id,
                (eve, c) => new
                {
                    eve,
                    c = c.DefaultIfEmpty()
                })
                .SelectMany(
                z => z.c.Select(m => new
                {
                    z.eve,
                    ReasonName = m.Name
                })).ToList().Select(y =>
                new EventOpenedInfo()
                {
                    Id = y.eve.eve.eve.eve.eve.eve.eve.eve.eve.Id,
                    AuthorId = y.eve.eve.eve.eve.eve.eve.eve.eve.eve.AuthorId,
                    Description = y.eve.eve.eve.eve.eve.eve.eve.eve.eve.Description,
                    GroupId = y.eve.eve.eve.eve.eve.eve.eve.eve.eve.GroupId,
                    ResponsibleId = y.eve.eve.eve.eve.eve.eve.eve.eve.eve.ResponsibleId,
                    PriorityId = y.eve.eve.eve.eve.eve.eve.eve.eve.eve.PriorityId,
                    StateId = y.eve.eve.eve.eve.eve.eve.eve.eve.eve.StateId,
                    ReasonId = y.eve.eve.eve.eve.eve.eve.eve.eve.eve.ReasonId,
                    CiId = y.eve.eve.eve.eve.eve.eve.eve.eve.eve.CiId,
                    Identifier = y.eve.eve.eve.eve.eve.eve.eve.eve.eve.Identifier,
                    SourceName = y.eve.eve.eve.eve.eve.eve.eve.eve.eve.SourceName,
                    MachineName = y.eve.eve.eve.eve.eve.eve.eve.eve.eve.MachineName,
                    LogName = y.eve.eve.eve.eve.eve.eve.eve.eve.eve.LogName,
                    Type = y.eve.eve.eve.eve.eve.eve.eve.eve.eve.Type,
                    RecordId = y.eve.eve.eve.eve.eve.eve.eve.eve.eve.RecordId,
                    OpenedDate = y.eve.eve.eve.eve.eve.eve.eve.eve.eve.OpenedDate,
                    ClosedDate = y.eve.eve.eve.eve.eve.eve.eve.eve.eve.ClosedDate,
                    CreatedDate = y.eve.eve.eve.eve.eve.eve.eve.eve.eve.CreatedDate,
                    LastCorrelationDate = y.eve.eve.eve.eve.eve.eve.eve.eve.eve.LastCorrelationDate,
                    ModifiedDate = y.eve.eve.eve.eve.eve.eve.eve.eve.eve.ModifiedDate,
                    ModifierId = y.eve.eve.eve.eve.eve.eve.eve.eve.eve.ModifierId,
                    Value = y.eve.eve.eve.eve.eve.eve.eve.eve.eve.Value,
                    ProjectId = y.eve.eve.eve.eve.eve.eve.eve.eve.eve.ProjectId,
                    Recurrence = y.eve.eve.eve.eve.eve.eve.eve.eve.eve.Recurrence,
                    PreviousStateId = y.eve.eve.eve.eve.eve.eve.eve.eve.eve.PreviousStateId,
                    ResponsibleName = y.eve.eve.eve.ResponsibleName,
                    AuthorName = y.eve.eve.eve.eve.eve.eve.eve.AuthorName,
                    ModifierName = y.eve.eve.eve.eve.eve.eve.ModifierName,
                    ProjectName = y.eve.eve.eve.eve.eve.ProjectName,
                    GroupName = y.eve.eve.GroupName,
                    CiName = y.eve.eve.eve.eve.CiName,
                    PriorityName = y.eve.PriorityName,
                    StateName = y.eve.eve.eve.eve.eve.eve.eve.eve.StateName,
                    StringStatusColor = y.eve.eve.eve.eve.eve.eve.eve.eve.StringStatusColor,
                    FinalStatus = y.eve.eve.eve.eve.eve.eve.eve.eve.FinalStatus,
                    ReasonName = y.ReasonName
                }).FirstOrDefault();
        }
        /// <summary>
        /// Lista parcial de Event para peticiones de Event que no poseen CI
        /// </summary>
        /// <param name="filter">Filtro</param>
        /// <param name="projectId">Project Id</param>
        /// <param name="ciId">CI Id</param>
        /// <param name="relationId">Relation Id</param>
        /// <returns>Listado con los objetos encontrados</returns>
        public List<EventOpenedInfo> SearchnoCI(string filter, int projectId, int ciId, int relationId)
        {
            // Keeps events of the project that are not already the parent of an EventCis row with
            // this CI as child and this relation type. For example, with ciId 12 and relationId 3,
            // a row ParentId 40, ChildId 12, TypeId 3 excludes event 40, while a row with TypeId 4
            // does not.
            Expression<Func<EventOpenedInfo, bool>> event_items = x => x.ProjectId == projectId &&
                    !this.context.EventCis
                        .Where(f => f.ChildId == ciId && f.TypeId == relationId)
                        .Select(f => f.ParentId).Contains(x.Id);

            // The text filter is parsed by the inherited WhereClause. The combined expression goes
            // through List(filter), so results are joined with Status and ordered by CreatedDate.
            return this.List(event_items.And(this.WhereClause(filter)));
        }
        /// <summary>
        /// Lista parcial de Event para peticiones de Event que no poseen Item
        /// </summary>
        /// <param name="filter">Filtro</param>
        /// <param name="projectId">Project Id</param>
        /// <param name="itemId">Item Id</param>
        /// <param name="relationId">Relation Id</param>
        /// <returns>Listado con los objetos encontrados</returns>
        public List<EventOpenedInfo> SearchnoItem(string filter, int projectId, int itemId, int relationId)
        {
            // Same exclusion as SearchnoCI but against OpenedEventItems. Events already linked as
            // parent to this item with this relation type are left out.
            Expression<Func<EventOpenedInfo, bool>> event_items = x => x.ProjectId == projectId &&
                    !this.context.OpenedEventItems
                        .Where(f => f.ChildId == itemId && f.TypeId == relationId)
                        .Select(f => f.ParentId).Contains(x.Id);

            // Passes through List(filter) like SearchnoCI, so events without a Status row are
            // dropped and the rest are sorted by CreatedDate.
            return this.List(event_items.And(this.WhereClause(filter)));
        }
    }
}
