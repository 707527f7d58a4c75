/*
 * Data access for role records on top of a generic base DAO. List builds a single predicate from
 * an optional caller filter and an optional set of application codes, runs it through the base
 * List and sorts the results by Name. Search, the group variants and the user variants differ only
 * in the predicate they pass to List. The group and user variants filter by Id against the
 * RoleAccess rows for that group or user. Delete first looks for a role the context already holds
 * locally.
 */
using Renlaza.ASMS.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using Renlaza.ASMS.Data.Context;
using Renlaza.Common.Exceptions;
using System.Data;
using System.Linq.Expressions;

namespace Renlaza.ASMS.Data.Access
{
    public class RoleDAO : BaseDAO<RoleInfo, Context.BaseContext>
    {

        public RoleDAO(BaseContext context)
            : base(context)
        {
        }

        public void Delete(int id)
        {
            this.Delete(new RoleInfo { Id = id });
        }
        public override void Delete(RoleInfo item)
        {
            // Prefers the instance already in the context's Local collection, so the base delete
            // receives that object rather than a new one with the same Id.
            var role = this.context.Roles.Local.FirstOrDefault(x => x.Id == item.Id);
            if (role == null)
                role = item;

            base.Delete(role);
        }

        private Expression<Func<RoleInfo, bool>> WhereClause(string text)
        {
            // "*" is checked after trimming, so " * " also returns every role.
            text = text.Trim().ToUpper();

            if (text == "*")
            {
                return x => true;
            }
            else
            {
                // Text such as "adm" becomes "ADM" and matches any role whose Name or Description
                // contains it, ignoring case.
                return x => x.Name.ToUpper().Contains(text)
                    || x.Description.ToUpper().Contains(text);
            }
        }

        public List<RoleInfo> List(Expression<Func<RoleInfo, bool>> filter = null, Common.Entities.ApplicationCode[] applications = null)
        {
            var exp = (Expression<Func<RoleInfo, bool>>)(x => true);

            if (applications != null)
            {
                // An empty array matches no roles, because Contains is false for every AppCode.
                exp = x => applications.Contains(x.AppCode);
            }

            if (filter != null)
            {
                filter = filter.And(exp);
            }
            else
                filter = exp;

            return base.List(filter).OrderBy(x => x.Name).ToList();
        }

        public List<RoleInfo> Search(string text, Common.Entities.ApplicationCode[] applications = null)
        {
            var result = new List<RoleInfo>();
            try
            {
                result = this.List(WhereClause(text), applications);
            }
            catch (Exception ex)
            {
                // If the handler returns, the caller gets the empty list created above.
                ExceptionHandler.HandleException(ex, PolicyType.Default, true);
            }
            return result;
        }

        public List<RoleInfo> SearchnoGroup(string filter, int groupId)
        {
            // Selects roles not yet assigned to the group that also match the search text.
            Expression<Func<RoleInfo, bool>> pred = x =>
              !this.context.RoleAccess.Where(s => s.GroupId == groupId).Select(s => s.RoleId).Contains(x.Id);

            return List(pred.And(WhereClause(filter)));
        }
        public List<RoleInfo> ListbyGroup(int groupId)
        {
            Expression<Func<RoleInfo, bool>> pred = x =>
              this.context.RoleAccess.Where(s => s.GroupId == groupId).Select(s => s.RoleId).Contains(x.Id);

            return List(pred);
        }
        public List<RoleInfo> SearchnoUser(string filter, int userId)
        {
            // Selects roles not linked to the user through a RoleAccess row with that UserId.
            Expression<Func<RoleInfo, bool>> pred = x =>
              !this.context.RoleAccess.Where(s => s.UserId == userId).Select(s => s.RoleId).Contains(x.Id);

            return List(pred.And(WhereClause(filter)));
        }

        public List<RoleInfo> ListbyUser(int userId)
        {
            Expression<Func<RoleInfo, bool>> pred = x =>
                    this.context.RoleAccess.Where(s => s.UserId == userId).Select(s => s.RoleId).Contains(x.Id);
            return List(pred);
        }

    }
}
