namespace Renlaza.ASMS.Data.Access
{
    using System;
    using System.Collections.Generic;
    using System.Data.Entity;
    using System.Data.Entity.Infrastructure;
    using System.Linq;
    using System.Linq.Dynamic;
    using Renlaza.ASMS.Data.Context;
    using Renlaza.ASMS.Entities;
    using Renlaza.Common;
    using Context;
    using Entities;

    /// <summary>
    /// Acceso a datos de los usuarios
    /// </summary>
    public partial class UserDAO : BaseDAO<UserInfo, BaseContext>
    {
        /// <summary>
        /// Optiene una Lista de los usuarios dueños del grupo
        /// </summary>
        /// <param name="filter">String filtro</param>
        /// <param name="groupId">Id Grupo a Consultar</param>
        /// <param name="onlyActive">Solo lo activo</param>
        /// <param name="projectId">Id del proyecto al que se quiere acceder</param>
        /// <param name="type">Tipo ASMS</param>
        /// <returns>Lista de l dueños</returns>
        public List<UserInfo> SearchbySupervisorGroup(string filter, int groupId, bool onlyActive, int projectId, RenlazaType type)
        {
            // A user must pass the general clause, the text filter and membership in groupId.
            // Membership is a Contains filter on users rather than a join, so a user listed more
            // than once in GroupUsers for the group still appears once.
            return
                this.List(
                    this.GeneralClause(onlyActive, type, projectId)
                        .And(this.WhereClause(filter))
                        .And(
                            x =>
                                this.context.GroupUsers.Where(s => s.GroupId == groupId)
                                    .Select(s => s.UserId)
                                    .Contains(x.Id)));
        }

        /// <summary>
        /// Obtiene la lista de usuario que no estan en la lista de ids
        /// </summary>
        /// <param name="filter"> palabra que se desea buscar</param>
        /// <param name="ids"> Lista de los ids que se desea excluir</param>
        /// <param name="onlyActive"> Busca o no solo los item que están actívos</param>
        /// <param name="type">Tipo</param>
        /// <param name="projectId">Proyecto</param>
        /// <returns> Resultado del usuario </returns>
        public List<UserInfo> SearchnoIds(string filter, int[] ids, bool onlyActive, RenlazaType? type = null, int? projectId = null)
        {
            // An empty ids array excludes no one, so every user that passes the other clauses is
            // returned.
            return this.List(this.GeneralClause(onlyActive, type, projectId).And(this.WhereClause(filter)).And(x => !ids.Contains(x.Id)));
        }

        /// <summary>
        /// Obtiene la lista de usuarios cuyos ids están en la lista
        /// </summary>
        /// <param name="ids">Lista de los ids que se desea consultar</param>
        /// <param name="onlyActive">Filtro de si es sólo activo o no</param>
        /// <param name="type">Tipo</param>
        /// <param name="projectId">Proyecto</param>
        /// <returns>Lista de usuarios</returns>
        public List<UserInfo> ListbyIds(int[] ids, bool onlyActive, RenlazaType? type = null, int? projectId = null)
        {
            // An empty ids array returns an empty list. Duplicate ids do not repeat users, and ids
            // that fail the general clause are dropped, so the result can be shorter than ids.
            return this.List(this.GeneralClause(onlyActive, type, projectId).And(x => ids.Contains(x.Id)));
        }
    }
}
