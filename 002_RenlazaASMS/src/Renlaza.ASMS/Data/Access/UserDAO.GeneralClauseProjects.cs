/*
 * Builds an Entity Framework filter expression that selects users by active state, project
 * membership, membership type and calendar, for use in queries on this DAO's context. The
 * predicate starts as always-true, gets an IsActive test when requested, and then gets one
 * subquery over ProjectUsers (and for calendar filtering, over Shifts) chosen by which of
 * projectIds, type and calendarIds are non-null. When projectIds and type are both null,
 * calendarIds has no effect and only the active filter can apply. The result is an expression
 * tree, so the membership and shift checks run as database subqueries when the caller's query
 * executes.
 */
using System;
using System.Data.Entity;
using System.Linq;
using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Entities;

namespace Renlaza.ASMS.Data.Access
{
    /// <summary>
    /// Data access object of user
    /// </summary>
    public partial class UserDAO : BaseDAO<UserInfo, BaseContext>
    {
        /// <summary>
        /// General clause for user
        /// </summary>
        /// <param name="onlyActive">Only active users</param>
        /// <param name="type">User type</param>
        /// <param name="projectIds">Project identifiers</param>
        /// <param name="calendarIds">Calendar identifiers</param>
        /// <returns>Expressión</returns>
        public System.Linq.Expressions.Expression<Func<UserInfo, bool>> GeneralClause(
            bool onlyActive,
            RenlazaType? type = null,
            int[] projectIds = null,
            int?[] calendarIds = null)
        {
            // Seeding with an always-true predicate lets each filter be appended with And; if no
            // filter applies, every user matches.
            System.Linq.Expressions.Expression<Func<UserInfo, bool>> where = x => true;
            // The time is read once and captured into the expression, so every shift comparison
            // uses the same instant; a shift counts as current when StartDate <= now <= EndDate,
            // both ends inclusive.
            DateTime now = DateTime.Now;

            // When onlyActive is false, inactive users are not excluded.
            if (onlyActive)
            {
                where = where.And(x => x.IsActive);
            }

            // With a calendar list, a ProjectUsers row qualifies if the user has a current shift
            // on one of the listed calendars, or has no current shift on any calendar and the
            // row's own CalendarId is listed. Example with calendarIds {3}: a user whose current
            // shift is on calendar 5 and whose row has calendar 3 is excluded. A user with no
            // current shift and a row with calendar 3 is included. An empty array matches no user,
            // since Contains on an empty list is false.
            if (projectIds != null && type != null && calendarIds != null)
            {
                where = where.And(x => context.ProjectUsers
                                           .Where(s => projectIds.Contains(s.ProjectId.Value) &&
                                                       s.Type == type.Value &&
                                                       (context.Shifts.Where(y => calendarIds.Contains(y.CalendarId) &&
                                                                                  y.StartDate <= now && y.EndDate >= now)
                                                            .Select(y => y.UserId).Contains(x.Id) ||
                                                        (!context.Shifts.Where(y => y.StartDate <= now && y.EndDate >= now)
                                                             .Select(y => y.UserId).Contains(x.Id) &&
                                                         calendarIds.Contains(s.CalendarId))))
                                           .Select(s => s.UserId)
                                           .Contains(x.Id));
            }
            else if (projectIds != null && type != null && calendarIds == null)
            {
                where = where.And(x => context.ProjectUsers
                                           .Where(s => projectIds.Contains(s.ProjectId.Value) &&
                                                       s.Type == type.Value)
                                           .Select(s => s.UserId)
                                           .Contains(x.Id));
            }
            else if (projectIds != null && type == null && calendarIds != null)
            {
                where = where.And(x => context.ProjectUsers
                                           .Where(s => projectIds.Contains(s.ProjectId.Value) &&
                                                       (context.Shifts.Where(y => calendarIds.Contains(y.CalendarId) &&
                                                                                  y.StartDate <= now && y.EndDate >= now)
                                                            .Select(y => y.UserId).Contains(x.Id) ||
                                                        (!context.Shifts.Where(y => y.StartDate <= now && y.EndDate >= now)
                                                             .Select(y => y.UserId).Contains(x.Id) &&
                                                         calendarIds.Contains(s.CalendarId))))
                                           .Select(s => s.UserId)
                                           .Contains(x.Id));
            }
            else if (projectIds != null && type == null && calendarIds == null)
            {
                where = where.And(x => context.ProjectUsers
                                           .Where(s => projectIds.Contains(s.ProjectId.Value))
                                           .Select(s => s.UserId)
                                           .Contains(x.Id));
            }
            else if (projectIds == null && type != null && calendarIds != null)
            {
                where = where.And(x => context.ProjectUsers
                                           .Where(s => s.Type == type.Value &&
                                                       (context.Shifts.Where(y => calendarIds.Contains(y.CalendarId) &&
                                                                                  y.StartDate <= now && y.EndDate >= now)
                                                            .Select(y => y.UserId).Contains(x.Id) ||
                                                        (!context.Shifts.Where(y => y.StartDate <= now && y.EndDate >= now)
                                                             .Select(y => y.UserId).Contains(x.Id) &&
                                                         calendarIds.Contains(s.CalendarId))))
                                           .Select(s => s.UserId)
                                           .Contains(x.Id));
            }
            else if (projectIds == null && type != null && calendarIds == null)
            {
                where = where.And(
                    x => context.ProjectUsers.Where(s => s.Type == type.Value).Select(s => s.UserId)
                        .Contains(x.Id));
            }

            // Only the predicate is returned, and nothing is queried here; its subqueries refer to
            // this DAO's context, so it should be applied to queries on that same context.
            return where;
        }
    }
}
