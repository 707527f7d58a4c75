using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Entities;

namespace Renlaza.ASMS.Data.Access
{
    /// <summary>
    /// Represents the <see cref="UserInfo"/> entity access data.
    /// </summary>
    public partial class UserDAO : BaseDAO<UserInfo, BaseContext>
    {
        /// <summary>
        /// List all entities by filter
        /// </summary>
        /// <param name="filter">String to search</param>
        /// <param name="projectId"> Project Id </param>
        /// <param name="profileId"> Profile Id </param>
        /// <param name="type"> profile Type </param>
        /// <returns>List users</returns>
        public List<UserInfo> SearchnoProfile(string filter, int projectId, int profileId, RenlazaType type)
        {
            // This is a deferred query, not run here; it becomes a subquery of the final user
            // query. A user qualifies if any of their rows for this project and type has a
            // different profile, even when another of their rows has profileId.
            var usersnoProfile = context.ProjectUsers.Where(s => s.ProjectId == projectId && s.Type == type && s.ProfileId != profileId).Select(s => s.UserId);
            Expression<Func<UserInfo, bool>> clauseUserNoProfile = x => usersnoProfile.Contains(x.Id);
            // The text filter from WhereClause is combined with the membership test, so both must
            // hold.
            return List(clauseUserNoProfile.And(WhereClause(filter)));
        }

        /// <summary>
        /// Listar los usuarios dada una company y un proyecto
        /// </summary>
        /// <param name="companyId">Id de compañía</param>
        /// <param name="onlyActive">Indicador de solo activo</param>
        /// <param name="type">tipo de la query</param>
        /// <param name="projectId">Id del proyecto</param>
        /// <returns>lista de usuarios  asociados a la compañía y al proyecto</returns>
        public List<UserInfo> ListbyCompany(int companyId, bool onlyActive, RenlazaType type, int? projectId = null)
        {
            // Company membership comes from UserCompanies link rows, not from a field on the user.
            var users = context.UserCompanies.Where(s => s.CompanyId == companyId).Select(s => s.UserId);
            // Because type is always given and projectId is int?, this uses the single-project
            // overload. It always limits users to ProjectUsers rows of that type, scoped to
            // projectId when it has a value. No calendar filter applies.
            var clauseUser = GeneralClause(onlyActive, type, projectId);
            clauseUser = clauseUser.And(x => users.Contains(x.Id));
            return List(clauseUser);
        }

        /// <summary>
        /// Listar los usuarios haya actualizado un CI
        /// </summary>
        /// <param name="ciId">Id de CI</param>
        /// <param name="onlyActive">Indicador de solo activo</param>
        /// <param name="type">tipo de la query</param>
        /// <param name="projectId">Id del proyecto</param>
        /// <returns>lista de usuarios  asociados al ci y al proyecto</returns>
        public List<UserInfo> ListbyCI(int ciId, bool onlyActive, RenlazaType type, int? projectId = null)
        {
            // Users are taken from the UserCIOpeneds rows of the CI.
            var users = context.UserCIOpeneds.Where(s => s.CiId == ciId).Select(s => s.UserId);
            var clauseUser = GeneralClause(onlyActive, type, projectId);
            clauseUser = clauseUser.And(x => users.Contains(x.Id));
            return List(clauseUser);
        }

        /// <summary>
        /// Listar los usuarios que han cerrado un ci
        /// </summary>
        /// <param name="ciId">Id del ci</param>
        /// <param name="onlyActive">Indicador de solo activo</param>
        /// <param name="type">tipo de la query</param>
        /// <param name="projectId">Id del proyecto</param>
        /// <returns>lista de usuarios  asociados al ci y proyecto</returns>
        public List<UserInfo> ListbyClosedCI(int ciId, bool onlyActive, RenlazaType type, int? projectId = null)
        {
            // Users are taken from the UserCICloseds rows of the CI.
            var users = context.UserCICloseds.Where(s => s.CiId == ciId).Select(s => s.UserId);
            var clauseUser = GeneralClause(onlyActive, type, projectId);
            clauseUser = clauseUser.And(x => users.Contains(x.Id));
            return List(clauseUser);
        }

        /// <summary>
        /// List all entities by filter by Company and with profile in the profile administartion
        /// </summary>
        /// <param name="filter">String to search</param>
        /// <param name="companyId">Company Id</param>
        /// <param name="onlyActive">Indicador de solo activo</param>
        /// <param name="type">tipo de la query</param>
        /// <param name="projectId">Id del proyecto</param>
        /// <returns> List users </returns>
        public List<UserInfo> SearchbyCompany(string filter, int companyId, bool onlyActive, RenlazaType type, int? projectId = null)
        {
            // Same membership rule as ListbyCompany, with the text filter from WhereClause added,
            // so all conditions must hold.
            var users = context.UserCompanies.Where(s => s.CompanyId == companyId).Select(s => s.UserId);
            var clauseUser = GeneralClause(onlyActive, type, projectId);
            clauseUser = clauseUser.And(WhereClause(filter));
            clauseUser = clauseUser.And(x => users.Contains(x.Id));
            return List(clauseUser);
        }
    }
}
