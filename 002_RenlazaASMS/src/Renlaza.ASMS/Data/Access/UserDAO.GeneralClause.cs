/*
 * Builds a LINQ expression that filters users, for use against the context's ProjectUsers and
 * Shifts sets. It starts from an always-true predicate and adds an IsActive check when asked. It
 * then adds at most one membership test, chosen by which of project, type and calendar filters
 * were supplied. The result is returned unevaluated, so the caller's query provider runs the
 * subqueries.
 */
using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Entities;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Linq.Dynamic;
using System.Linq.Expressions;

namespace Renlaza.ASMS.Data.Access
{
    public partial class UserDAO : BaseDAO<UserInfo, BaseContext>
    {
        public System.Linq.Expressions.Expression<Func<UserInfo, bool>> GeneralClause(bool onlyActive, RenlazaType? type = null, int? projectId = null, int?[] calendarIds = null) {
            // Seeding with true lets every later filter be added through And. When no filter
            // applies, every user matches.
            Expression<Func<UserInfo, bool>> predicate = x => true;
            // Read once, so every shift subquery compares against the same instant.
            var now = DateTime.Now;
            if (onlyActive)
            {
                predicate = predicate.And(x => x.IsActive);
            }
            //Valida si desea las usuarios por proyecto y tipo y calendario
            if (projectId != null && type != null && calendarIds != null)
            {
                var previousPredicate = predicate;
                // Because && binds tighter than ||, the row test reads as A || (not B && C). A
                // user qualifies if they have a shift running now in one of the calendars. They
                // also qualify if they have no running shift at all and their ProjectUsers row's
                // CalendarId is in the list. For example, with calendars {3}, a user whose current
                // shift is in calendar 5 fails both sides, even when their row has CalendarId 3.
                // An empty array is not null, so it still reaches this branch, and no user passes
                // it.
                var predicateSelection = (Expression<Func<UserInfo, bool>>)(x => context.ProjectUsers
                           .Where(s => s.ProjectId == projectId.Value && s.Type == type.Value
                               && (context.Shifts.Where(y => calendarIds.Contains(y.CalendarId) && y.StartDate <= now && y.EndDate >= now).Select(y => y.UserId).Contains(x.Id)
                                   || !context.Shifts.Where(y => y.StartDate <= now && y.EndDate >= now).Select(y => y.UserId).Contains(x.Id)
                                   && calendarIds.Contains(s.CalendarId)))
                           .Select(s => s.UserId).Contains(x.Id));
                predicate = previousPredicate.And(predicateSelection);
            }
            // Valida si desea las usuarios por proyecto y tipo
            else if (projectId != null && type != null && calendarIds == null)
            {
                var previousPredicate = predicate;
                // Only project and type matter here. Shifts are not consulted, so a user matches
                // whatever shift they are on now.
                var predicateSelection = (Expression<Func<UserInfo, bool>>)(x => context.ProjectUsers
                           .Where(s => s.ProjectId == projectId.Value && s.Type == type.Value)
                           .Select(s => s.UserId).Contains(x.Id));
                predicate = previousPredicate.And(predicateSelection);
            }
            // Valida si desea las usuarios por proyecto y calendario
            else if (projectId != null && type == null && calendarIds != null)
            {
                var previousPredicate = predicate;
                // Same shift-or-row calendar test as the three-filter branch, but any ProjectUsers
                // type is accepted.
                var predicateSelection = (Expression<Func<UserInfo, bool>>)(x => context.ProjectUsers
                           .Where(s => s.ProjectId == projectId.Value
                               && (context.Shifts.Where(y => calendarIds.Contains(y.CalendarId) && y.StartDate <= now && y.EndDate >= now).Select(y => y.UserId).Contains(x.Id)
                                   || !context.Shifts.Where(y => y.StartDate <= now && y.EndDate >= now).Select(y => y.UserId).Contains(x.Id)
                                   && calendarIds.Contains(s.CalendarId)))
                           .Select(s => s.UserId).Contains(x.Id));
                predicate = previousPredicate.And(predicateSelection);
            }
            //Valida Solo por Proyecto
            else if (projectId != null && type == null && calendarIds == null)
            {
                var previousPredicate = predicate;
                // A user matches if they have any ProjectUsers row for the project.
                var predicateSelection = (Expression<Func<UserInfo, bool>>)(x => context.ProjectUsers
                           .Where(s => s.ProjectId == projectId.Value)
                           .Select(s => s.UserId).Contains(x.Id));
                predicate = previousPredicate.And(predicateSelection);
            }
            // Valida si desea las usuarios solos por tipo y calendario
            else if (projectId == null && type != null && calendarIds != null)
            {
                var previousPredicate = predicate;
                // The type and calendar test runs across all projects, so a matching row in any
                // project is enough.
                var predicateSelection = (Expression<Func<UserInfo, bool>>)(x => context.ProjectUsers
                           .Where(s => s.Type == type.Value
                               && (context.Shifts.Where(y => calendarIds.Contains(y.CalendarId) && y.StartDate <= now && y.EndDate >= now).Select(y => y.UserId).Contains(x.Id)
                                   || !context.Shifts.Where(y => y.StartDate <= now && y.EndDate >= now).Select(y => y.UserId).Contains(x.Id)
                                   && calendarIds.Contains(s.CalendarId)))
                           .Select(s => s.UserId).Contains(x.Id));
                predicate = previousPredicate.And(predicateSelection);
            }
            // Valida si desea las usuarios solo por tipo
            else if (projectId == null && type != null && calendarIds == null)
            {
                var previousPredicate = predicate;
                // Any ProjectUsers row with this type, in any project, qualifies the user.
                var predicateSelection = (Expression<Func<UserInfo, bool>>)(x => context.ProjectUsers
                           .Where(s => s.Type == type.Value)
                           .Select(s => s.UserId).Contains(x.Id));
                predicate = previousPredicate.And(predicateSelection);
            }
            // When both projectId and type are null, no branch runs, so calendarIds has no effect
            // on the result.
            return predicate;
        }
    }
}
