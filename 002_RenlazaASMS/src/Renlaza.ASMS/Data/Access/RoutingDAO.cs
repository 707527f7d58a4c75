using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Exceptions;
using Renlaza.Common.Entities;
using Renlaza.Common.Exceptions;

namespace Renlaza.ASMS.Data.Access
{
    /// <summary>
    /// Provide the implementation of the routing configuration default object access methods
    /// </summary>
    public class RoutingDAO : BaseDAO<RoutingInfo, Data.Context.BaseContext>
    {
        /// <summary>
        /// Initialize a new instance of <see cref="RoutingDAO"/> class
        /// </summary>
        /// <param name="context">The user context.</param>
        public RoutingDAO(Data.Context.BaseContext context)
            : base(context)
        { }

        /// <summary>
        /// Delete
        /// </summary>
        /// <param name="id">id of item. </param>
        public void Delete(int id)
        {

            Delete(new RoutingInfo { Id = id });
        }

        /// <summary>
        /// Delete the serialized configuration object
        /// </summary>
        /// <param name="item">Serialized item</param>
        [ExceptionCallHandler(PolicyType.Default)]
        public override void Delete(RoutingInfo item)
        {
            // A tracked instance with the same Id is reused when present, since EF will not attach
            // a second object with a key it already tracks. The deletion is saved within this
            // call.
            var entitySelected = context.Routings.Local.FirstOrDefault(x => x.Id == item.Id) ?? item;

            context.Entry(entitySelected).State = EntityState.Deleted;
            context.SaveChanges();
        }

        /// <summary>
        /// Update the serialized configuration object
        /// </summary>
        /// <param name="item">Serialized item</param>
        [ExceptionCallHandler(PolicyType.Default)]
        public override void Update(RoutingInfo item)
        {
            // When the entity is already tracked, the incoming values are copied onto it.
            // Otherwise the detached item itself is attached as modified.
            var entitySelected = context.Routings.Local.FirstOrDefault(x => x.Id == item.Id);
            if (entitySelected != null)
                context.Entry(entitySelected).CurrentValues.SetValues(item);
            else
                entitySelected = item;

            // Setting the state to Modified marks every property as changed, so the exclusions
            // below must come after it. CreateDate, CreateUser and ShiftId keep their stored
            // values, whatever the item holds.
            context.Entry(entitySelected).State = EntityState.Modified;
            //disable
            context.Entry(entitySelected).Property(x => x.CreateDate).IsModified = false;
            context.Entry(entitySelected).Property(x => x.CreateUser).IsModified = false;
            context.Entry(entitySelected).Property(x => x.ShiftId).IsModified = false;

            context.SaveChanges();
        }
        /// <summary>
        /// Make the filter for the query
        /// </summary>
        /// <param name="text">Filter text</param>
        /// <returns>The query for the filter</returns>
        private Expression<Func<RoutingInfo, bool>> WhereClause(string text)
        {
            text = text.Trim().ToUpper();

            // The filter must not be null. A routing matches when the text appears, ignoring case,
            // in its cause's catalog value or in its user's name. There is no "*" shortcut.
            return (x => context.CatalogValues.Where(y => y.Value.ToUpper().Contains(text)).Select(y => y.Id).Contains(x.CauseId.Value)
                || context.Users.Where(y => y.Name.ToUpper().Contains(text)).Select(y => y.Id).Contains(x.UserId.Value));
        }

        /// <summary>
        /// Get by projectId and filter by status and projectId
        /// </summary>
        /// <param name="status">Filter by initalDate and finalDate</param>
        /// <param name="projectId">Filter by projectId</param>
        /// <returns>Filter routing configs</returns>
        public List<RoutingInfo> List(RoutingStage status, int? projectId = null)
        {
            // With projectId null, routings of every project are listed.
            return List(GeneralClause(status, projectId));
        }

        /// <summary>
        /// Make general condition
        /// </summary>
        /// <param name="status">Filter by initalDate and finalDate</param>
        /// <param name="projectId">Filter by projectId</param>
        /// <returns>Filter routing configs</returns>
        private Expression<Func<RoutingInfo, bool>> GeneralClause(RoutingStage? status = null, int? projectId = null)
        {
            Expression<Func<RoutingInfo, bool>> whereClauseRouting = (x => true);

            // Keeps only routings whose user is a Specialist member of the project, through
            // ProjectUsers.
            if (projectId.HasValue)
            {
                whereClauseRouting = whereClauseRouting.And((x =>
                       context.ProjectUsers.Where(y => y.ProjectId == projectId.Value && y.Type == (RenlazaType.Specialist))
                       .Select(y => y.UserId).Contains(x.UserId.Value)));
            }

            if (status.HasValue)
            {
                // This is today's date at midnight, taken once and captured by the conditions
                // below. Example: a routing from day 5 to day 9 is PendingRouting through day 4,
                // OnExecution from day 5 to day 9, and Executed from day 10. A routing whose
                // InitialDate is later today with a time part is still after midnight, so it
                // counts as pending.
                var now = DateTime.Now.Date;

                // A stage not listed below adds no date condition.
                switch (status)
                {
                    case RoutingStage.PendingRouting:
                        whereClauseRouting = whereClauseRouting.And(s => s.InitialDate > now);
                        break;
                    case RoutingStage.OnExecution:
                        whereClauseRouting = whereClauseRouting.And(s => s.InitialDate <= now && s.FinalDate >= now);
                        break;
                    case RoutingStage.Executed:
                        whereClauseRouting = whereClauseRouting.And(s => s.FinalDate < now);
                        break;
                }
            }
            return whereClauseRouting;
        }


        /// <summary>
        /// Search by filter and filter by status and projectId
        /// </summary>
        /// <param name="filter">Filter</param>
        /// <param name="status">Filter by initialDate and finalDate</param>
        /// <param name="projectId">Filter by projectId</param>
        /// <returns>Filter routing configs</returns>
        public List<RoutingInfo> Search(string filter, RoutingStage status, int projectId)
        {
            // projectId is not nullable here, so the project condition always applies.
            return List(GeneralClause(status, projectId).And(WhereClause(filter)));
        }

        /// <summary>
        /// Get routing configs by filter
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        public List<RoutingInfo> List(string filter)
        {
            return List(WhereClause(filter));
        }

        /// <summary>
        /// Search for registered routing by various filters
        /// </summary>
        /// <param name="filter">Expression with filters</param>
        /// <returns>Collection of the routing</returns>
        [ExceptionCallHandler(PolicyType.Default)]
        public override List<RoutingInfo> List(Expression<Func<RoutingInfo, bool>> filter = null)
        {
            // A null filter lists every routing.
            if (filter == null)
                filter = (x => true);

            // These are inner joins, so a routing without a matching user or cause, including one
            // with a null UserId or CauseId, is left out. Ordering by InitialDate runs in the
            // database. The objects are built after ToList because LINQ to Entities cannot
            // construct a mapped entity type inside a query. CreateUser, CreateDate, CalendarId
            // and ShiftId are not copied and keep their defaults.
            return (from rout in context.Routings.Where(filter)
                    join user in context.Users on rout.UserId equals user.Id
                    join cause in context.CatalogValues on
                        rout.CauseId equals cause.Id
                    select new
                    {
                        rout,
                        UserName = user.Name,
                        CauseName = cause.Value

                    })
                .OrderBy(x => x.rout.InitialDate).ToList()
                .Select(y => new RoutingInfo
                {
                    Id = y.rout.Id,
                    UserId = y.rout.UserId,
                    InitialDate = y.rout.InitialDate,
                    FinalDate = y.rout.FinalDate,
                    CauseId = y.rout.CauseId,
                    Notify = y.rout.Notify,
                    Balance = y.rout.Balance,
                    Active = y.rout.Active,
                    UserName = y.UserName,
                    CauseName = y.CauseName
                }).ToList();

        }

        /// <summary>
        /// Get a serialized item by routing
        /// </summary>
        /// <param name="routingId">routing</param>
        /// <returns>Serialized item</returns>
        [ExceptionCallHandler(PolicyType.Default)]
        public virtual RoutingInfo GetObject(int routingId)
        {
            // Returns null when the id does not exist, or when the routing lacks a matching user
            // or cause. Unlike List, this copies CreateUser, CreateDate, CalendarId and ShiftId.
            return (from rout in context.Routings.Where(x => x.Id == routingId)
                    join user in context.Users on rout.UserId equals user.Id
                    join cause in context.CatalogValues on
                        rout.CauseId equals cause.Id
                    select new
                    {
                        rout,
                        UserName = user.Name,
                        UserAlias = user.UserName,
                        CauseName = cause.Value

                    })
                .ToList().Select(y => new RoutingInfo
                {
                    Id = y.rout.Id,
                    UserId = y.rout.UserId,
                    UserName = y.UserName,
                    InitialDate = y.rout.InitialDate,
                    FinalDate = y.rout.FinalDate,
                    CauseId = y.rout.CauseId,
                    CauseName = y.CauseName,
                    Notify = y.rout.Notify,
                    Balance = y.rout.Balance,
                    CreateUser = y.rout.CreateUser,
                    CreateDate = y.rout.CreateDate,
                    Active = y.rout.Active,
                    CalendarId = y.rout.CalendarId,
                    ShiftId = y.rout.ShiftId
                }).FirstOrDefault();
        }

        /// <summary>
        /// Make a query to search user in specific period
        /// </summary>
        /// <param name="userId">User identifier</param>
        /// <param name="initialDate">Initial date</param>
        /// <param name="finalDate">Final date</param>
        /// <returns>Condition routes</returns>
        [ExceptionCallHandler(PolicyType.Default)]
        public virtual bool IsUserInactive(int userId, DateTime initialDate, DateTime finalDate)
        {
            // True when an active routing of the user overlaps the range, with both ends
            // inclusive. Example: a routing from day 3 to day 5 overlaps a query from day 5 to day
            // 8, since the ends touch.
            return context.Routings.Where(x =>
                             ((x.InitialDate <= initialDate && x.FinalDate >= initialDate) ||
                             (x.InitialDate <= finalDate && x.FinalDate >= initialDate)) &&
                             x.Active == 1 && x.UserId == userId).Count() > 0;
        }

        /// <summary>
        /// Make a query to check if the route is posible
        /// </summary>
        /// <param name="userId">User who will be registered as inactive</param>
        /// <param name="initialDate">Initial date of inactivity</param>
        /// <param name="finalDate">Final date of inactivity</param>
        /// <returns>Is routing posible</returns>
        [ExceptionCallHandler(PolicyType.Default)]
        public virtual int IsPossibleToReassign(int userId, DateTime initialDate, DateTime finalDate)
        {

            // All comparisons are strict. A routing counts only if it starts or ends strictly
            // inside the range, or strictly encloses it. A routing with exactly the same bounds,
            // or one touching only at an end, is not counted. This count is limited to routings
            // linked to the user through RoutingConfigs.
            var countEmpty = context.Routings.Where(x =>
                              ((x.InitialDate > initialDate && x.InitialDate < finalDate) ||
                              ((x.FinalDate > initialDate && x.FinalDate < finalDate) ||

                            (x.InitialDate < initialDate && x.FinalDate > finalDate)
                            )) && x.Active == 1 && (context.RoutingConfigs.Where(y => y.UserId == userId).Select(y => y.RoutingId).Contains(x.Id))).Count();

            // Same overlap test over every active routing, whatever its user.
            var countPeriod = context.Routings.Where(x => ((x.InitialDate > initialDate && x.InitialDate < finalDate) ||
                              ((x.FinalDate > initialDate && x.FinalDate < finalDate) ||

                            (x.InitialDate < initialDate && x.FinalDate > finalDate)
                            )) && x.Active == 1).Count();

            // A routing found by both counts adds 2 to the result. Zero means no active routing
            // overlaps the range.
            return countEmpty + countPeriod;
        }

        /// <summary>
        /// Make a query to get inactive users
        /// </summary>
        /// <param name="initialDate">Initial date inactivity</param>
        /// <param name="finalDate">Final date inactivity</param>
        /// <returns>Users routing</returns>
        [ExceptionCallHandler(PolicyType.Default)]
        public virtual List<int> ListInactiveUsers(DateTime initialDate, DateTime finalDate)
        {
            // Returns the user ids of active routings that are under way at initialDate (started
            // before it and ending on or after it), or that start within the range, ends
            // inclusive. No Distinct is applied, so a user with two such routings appears twice.
            // Routings without a user are skipped.
            return (from x in context.Routings
                    where ((x.InitialDate < initialDate && x.FinalDate >= initialDate) ||
                          (x.InitialDate >= initialDate && x.InitialDate <= finalDate)) &&
                           x.Active == 1 && x.UserId.HasValue
                    select x.UserId.Value).ToList();
        }
    }
}
