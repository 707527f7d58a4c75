namespace Renlaza.ASMS.Data.Access
{
    using Renlaza.ASMS.Entities;

    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Linq.Expressions;

    /// <summary>
    /// Objeto de acceso a los datos del usuario
    /// </summary>
    public partial class UserDAO : BaseDAO<UserInfo, Context.BaseContext>
    {
        /// <summary>
        /// Permite buscar los usuarios que no pertenecen a un grupo
        /// </summary>
        /// <param name="filter">Texto a buscar</param>
        /// <param name="groupId">Identificador del grupo</param>
        /// <param name="projectId">Identificador del proyecto</param>
        /// <param name="type">Tipo de busqueda</param>
        /// <returns>Usuarios que no pertenecen al grupo</returns>
        public List<UserInfo> SearchnoGroup(string filter, int groupId, int projectId, RenlazaType type)
        {
            // A user is excluded when the group appears in either UserGroups or GroupUsers, so
            // membership recorded in only one of the two tables is enough to drop the user.
            Expression<Func<UserInfo, bool>> similar = x =>
                !context.UserGroups.Where(s => s.GroupId == groupId).Select(s => s.UserId).Contains(x.Id)
                && !context.GroupUsers.Where(s => s.GroupId == groupId).Select(s => s.UserId).Contains(x.Id);

            // onlyActive is fixed to false here, while SearchbyGroup passes its own value through.
            var filterProject = GeneralClause(false, type, projectId);
            var whereClauseInfo = WhereClause(filter);

            // All three clauses are joined with And, so a user must match the project, the text
            // filter and the exclusion.
            return List(filterProject.And(whereClauseInfo).And(similar));
        }

        /// <summary>
        /// Permite buscar un usuario no este en un grupo de supervisión
        /// </summary>
        /// <param name="filter">Texto a buscar</param>
        /// <param name="groupId">Identificador del grupo</param>
        /// <param name="projectId">Identificador del proyecto</param>
        /// <param name="type">Tipo de busqueda</param>
        /// <returns>Usuarios que no están en el grupo de supervisión</returns>
        public List<UserInfo> SearchnoSupervisorGroup(string filter, int groupId, int projectId, RenlazaType type)
        {
            // The two negated checks are joined with &&, so their order does not matter and the
            // result matches SearchnoGroup.
            Expression<Func<UserInfo, bool>> similar = x =>
                !context.GroupUsers.Where(s => s.GroupId == groupId).Select(s => s.UserId).Contains(x.Id)
                && !context.UserGroups.Where(s => s.GroupId == groupId).Select(s => s.UserId).Contains(x.Id);

            var filterProject = GeneralClause(false, type, projectId);
            var whereClauseInfo = WhereClause(filter);

            return List(filterProject.And(whereClauseInfo).And(similar));
        }

        /// <summary>
        /// Permite obtener un usuario pertenecientes de un grupo
        /// </summary>
        /// <param name="filter">Texto a buscar</param>
        /// <param name="groupId">Identificador del grupo</param>
        /// <param name="onlyActive">si se encuentra activo</param>
        /// <param name="projectId">Identificador del proyecto</param>
        /// <param name="type">Tipo de busqueda</param>
        /// <returns>Usuarios del grupo</returns>
        public List<UserInfo> SearchbyGroup(string filter, int groupId, bool onlyActive, int projectId, RenlazaType type)
        {
            // Only UserGroups is checked, so a user listed only in GroupUsers is not returned.
            Expression<Func<UserInfo, bool>> similar = x =>
                context.UserGroups.Where(s => s.GroupId == groupId).Select(s => s.UserId).Contains(x.Id);

            var filterProject = GeneralClause(onlyActive, type, projectId);

            var extendedFilter = WhereClause(filter);
            return List(filterProject.And(extendedFilter).And(similar));
        }
    }
}
