/*
 * Builds user lists by joining the shared GeneralClause filter with a membership test on a link
 * set in the context. The searches keep users missing from a company's or open CI's links, and the
 * listings keep users found in a group's links.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Data.Context;
// ReSharper disable once CheckNamespace
namespace Renlaza.ASMS.Data.Access
{
    /// <summary>
    /// Acceso a datos para la entidad {T}
    /// </summary>
    public partial class UserDAO : BaseDAO<UserInfo, BaseContext>
    {
        /// <summary>
        /// Buscar los usuarios sin una compañía especificada.
        /// </summary>
        public List<UserInfo> SearchnoCompany(string filter, int companyId, int projectId, RenlazaType type)
        {
            // Passes false where the listings pass onlyActive. A user is kept only if no
            // UserCompanies row pairs companyId with the user's Id, so an unused companyId
            // excludes nobody.
            return List(
                GeneralClause(false, type, projectId, null)
                    .And(WhereClause(filter))
                    .And(x => !context.UserCompanies.Where(s => s.CompanyId == companyId).Select(s => s.UserId).Contains(x.Id)));
        }

        /// <summary>
        /// Buscar los usuarios que no tengan abierta una CI especificada
        /// </summary>
        public List<UserInfo> SearchnoCI(string filter, int ciId, int projectId, RenlazaType type)
        {
            // Same shape as SearchnoCompany, but the excluded ids come from UserCIOpeneds rows for
            // ciId.
            return List(
                GeneralClause(false, type, projectId, null)
                    .And(WhereClause(filter))
                    .And(x => !context.UserCIOpeneds.Where(s => s.CiId == ciId).Select(s => s.UserId).Contains(x.Id)));
        }

        public List<UserInfo> ListbyGroup(int groupId, bool onlyActive, RenlazaType type, int? projectId = null,
            int?[] calendarIds = null)
        {
            // Keeps users whose Id appears in UserGroups rows for groupId; no text filter applies.
            return List(GeneralClause(onlyActive, type, projectId, calendarIds)
                        .And(x => context.UserGroups.Where(s => s.GroupId == groupId).Select(s => s.UserId).Contains(x.Id)));
        }

        public List<UserInfo> ListbySupervisorGroup(int groupId, bool onlyActive, RenlazaType type, int? projectId = null,
            int?[] calendarIds = null)
        {
            // Differs from ListbyGroup only in reading GroupUsers instead of UserGroups.
            return List(GeneralClause(onlyActive, type, projectId, calendarIds)
                        .And(x => context.GroupUsers.Where(s => s.GroupId == groupId).Select(s => s.UserId).Contains(x.Id)));
        }

    }
}
