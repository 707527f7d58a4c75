using Renlaza.QUAMELIO.Data.Context;
using Renlaza.QUAMELIO.Entities;
using Renlaza.ASMS.Data.Access;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Exceptions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace Renlaza.QUAMELIO.Data.Access
{
    /// <summary>
    /// Clase SlaUserDAO
    /// </summary>
    public class SlaUserDAO : BaseDAO<SlaUserInfo, QUAMELIOContext>
    {
        #region Constructores


        /// <summary>
        /// Initializes a new instance of the <see cref="SlaUserDAO"/> class.
        /// </summary>
        /// <param name="context">The context.</param>
        public SlaUserDAO(QUAMELIOContext context) : base(context) { }

        #endregion

        #region Metodos

        /// <summary>
        /// Permite agregar un <see cref="SlaUserInfo"/>
        /// </summary>
        /// <param name="slaId">slaId</param>
        /// <param name="userId">userId</param>
        /// <param name="serviceId">serviceId</param>
        public void Add(int? slaId, int userId, int serviceId)
        {
            // SlaId is nullable, so a user can be linked to a service without an SLA.
            Add(new SlaUserInfo
            {
                UserId = userId,
                ServiceId = serviceId,
                SlaId = slaId
            });
        }

        /// <summary>
        /// Permite Eliminar un <see cref="SlaUserInfo"/>
        /// </summary>
        /// <param name="serviceId"></param>
        /// <param name="userId"></param>
        public void Delete(int serviceId, int userId)
        {
            // Only UserId and ServiceId are set on the entity passed to the base Delete; SlaId
            // stays null.
            Delete(new SlaUserInfo
            {
                UserId = userId,
                ServiceId = serviceId
            });
        }

        /// <summary>
        /// Editas the specified sla id.
        /// </summary>
        /// <param name="slaId">The sla id.</param>
        /// <param name="userId">The user id.</param>
        /// <param name="serviceId">The service id.</param>
        public void Update(int? slaId, int userId, int serviceId)
        {
            // Same shape as Add: the pair UserId and ServiceId plus the new SlaId, which may be
            // null.
            Update(new SlaUserInfo
            {
                UserId = userId,
                ServiceId = serviceId,
                SlaId = slaId
            });
        }
        /// <summary>
        /// Busca el SlaUser segun los filtros.
        /// </summary>
        /// <param name="filter">The filter.</param>
        /// <param name="filterUser">The filter user.</param>
        /// <param name="filterService">The filter service.</param>
        /// <returns>lista de SlaRelationInfo</returns>
        [ExceptionCallHandler]
        public List<SlaRelationInfo> ListSearch(Expression<Func<SlaUserInfo, Boolean>> filter = null, Expression<Func<UserInfo, Boolean>> filterUser = null, Expression<Func<ServiceOpenedInfo, Boolean>> filterService = null)
        {

            //Se valida si los filters son nulos para trabajarlos como true
            if (filter == null)
                filter = x => true;
            // Each missing filter becomes an always-true predicate, so the Where calls below never
            // receive null and callers may pass any subset.
            if (filterUser == null)
                filterUser = x => true;
            if (filterService == null)
                filterService = x => true;

            // Nothing runs yet. The joins below build one deferred query over the three filtered
            // sets.
            var sla_users = context.SlaUsers.Where(filter);
            var users = context.Users.Where(filterUser);

            // Get all Users
            var list_users = sla_users.Join(users, x => x.UserId, y => y.Id,
                                          (x, y) => new { ItemId = x.UserId, ServiceId = x.ServiceId, SlaId = x.SlaId, ItemName = y.Name });

            // This is an inner join, like the user join above, so a relation is dropped when its
            // user or its service fails the filter.
            var services = context.ServiceOpened.Where(filterService);

            // Get the services
            var list_services = list_users.Join(services, x => x.ServiceId, y => y.Id,
                                          (x, y) => new { x.ItemId, x.ServiceId, x.SlaId, x.ItemName, ServiceName = y.Name });

            // SLAs are not filtered. The group join below keeps every relation even when no SLA
            // matches its SlaId (for example a null SlaId), acting as a left join.
            var slas = context.SlaOpeneds;

            // Get the slas
            var list_slas = list_services.GroupJoin(slas, x => x.SlaId, y => y.Id,
                                         (x, y) => new { x, y = y.DefaultIfEmpty() });

            // The first ToList ends the query. The mapping to SlaRelationInfo and the final list
            // are then built in memory.
            return list_slas.SelectMany(z => z.y.Select(m => new { Relation = z.x, SlaName = m.Name }))
                            .ToList().Select(y => new SlaRelationInfo()
                            {
                                ItemId = y.Relation.ItemId,
                                ItemName = y.Relation.ItemName,
                                ServiceId = y.Relation.ServiceId,
                                ServiceName = y.Relation.ServiceName,
                                SlaId = y.Relation.SlaId,
                                SlaName = y.SlaName
                            }).ToList();
        }

        /// <summary>
        /// Devuelve la lista de sla
        /// </summary>
        /// <param name="serviceId">The service identifier.</param>
        /// <param name="slaId">The sla identifier.</param>
        /// <param name="userId">The user identifier.</param>
        /// <param name="type">The type.</param>
        /// <returns></returns>
        private Expression<Func<SlaUserInfo, bool>> SpecificClause(int? serviceId, int? slaId, int? userId, RenlazaType? type)
        {
            // Starts from true and ANDs one condition per id that has a value, so null means no
            // filter on that field. For example, serviceId 5 with slaId and userId null gives
            // x.ServiceId == 5.
            Expression<Func<SlaUserInfo, bool>> clause = x => true;

            if (serviceId.HasValue)
                clause = clause.And(x => x.ServiceId == serviceId.Value);
            if (slaId.HasValue)
                clause = clause.And(x => x.SlaId == slaId.Value);
            if (userId.HasValue)
                clause = clause.And(x => x.UserId == userId.Value);
            return clause;
        }

        /// <summary>
        /// Devuelve la lista de sla
        /// </summary>
        /// <param name="serviceId">The service identifier.</param>
        /// <param name="slaId">The sla identifier.</param>
        /// <param name="userId">The user identifier.</param>
        /// <param name="type">The type.</param>
        /// <param name="projectId">The project identifier.</param>
        /// <returns></returns>
        public List<SlaRelationInfo> List(int? serviceId, int? slaId, int? userId, RenlazaType? type, int? projectId = null)
        {
            // Without a project every service passes. With one, the always-true clause is replaced
            // by the project condition.
            Expression<Func<ServiceOpenedInfo, Boolean>> where = x => true;

            //Se filtra por proyecto si se indica
            if (projectId.HasValue)
                where = x => x.ProjectId == projectId;

            // Results are sorted by item name after the query has been materialized.
            return ListSearch(SpecificClause(serviceId, slaId, userId, type), filterService: where).OrderBy(x => x.ItemName).ToList();
        }

        /// <summary>
        /// Devolver los items de un servicio
        /// </summary>
        /// <param name="serviceId">Id del servicio</param>
        /// <param name="slaId">Id sla</param>
        /// <param name="userId">Id del item</param>
        /// <param name="type">Tipo</param>
        /// <returns>Tabla con los items</returns>
        public List<SlaRelationInfo> ListRules(int? serviceId, int? slaId, int? userId, RenlazaType? type)
        {
            // Uses the base List on the relation rows alone, without joins, so only ItemId,
            // ServiceId and SlaId are filled; the names stay unset.
            return List(SpecificClause(serviceId, slaId, userId, type)).Select(y => new SlaRelationInfo() { ItemId = y.UserId, ServiceId = y.ServiceId, SlaId = y.SlaId }).ToList();
        }

        /// <summary>
        /// Permite Buscar los Items segun el servicio indicado
        /// </summary>
        /// <param name="filter">Filtro</param>
        /// <param name="serviceId">Id del Servicio</param>
        /// <param name="slaId">SLA Id</param>
        /// <param name="onlyActive">Activo</param>
        /// <param name="type">Tipo</param>
        /// <param name="projectId">Id del proyecto</param>
        /// <returns> Lista de Items</returns>
        public List<SlaRelationInfo> SearchItembyService(string filter, int? serviceId, int? slaId, bool onlyActive, RenlazaType type, int? projectId = null)
        {
            // Pasar a Upper
            filter = filter.Trim().ToUpper();

            //Instancia al UserDAO
            var daoUser = new UserDAO(this.context);

            //Filtro para usar en Users
            Expression<Func<UserInfo, Boolean>> userFilter = x => x.Name.ToUpper().Contains(filter) || x.UserName.ToUpper().Contains(filter) || x.Email.ToUpper().Contains(filter);
            // The text match is ANDed with the general user clause from UserDAO. userId is passed
            // as null to SpecificClause, so any user linked to the service or SLA can match.
            var userGeneralFilter = daoUser.GeneralClause(onlyActive, type, projectId);

            // filter must not be null, because Trim is called on it. Matching is a
            // case-insensitive substring search on Name, UserName or Email, since both sides are
            // uppercased.
            return ListSearch(SpecificClause(serviceId, slaId, null, type), userFilter.And(userGeneralFilter)).OrderBy(x => x.ItemName).ToList();
        }

        /// <summary>
        /// Busca los servicios sumistradoro segun un item
        /// </summary>
        /// <param name="filter">Filtro del buscador</param>
        /// <param name="slaId">Identificador del Sla</param>
        /// <param name="userId">Identficador del item</param>
        /// <param name="onlyActive">Estado</param>
        /// <param name="type">Tipo para el SlaUser</param>
        /// <param name="caseType">Tipo del CASO </param>
        /// <param name="projectId">Identificador del proyecto</param>
        /// <returns>listado de los servicios seleccionados</returns>
        public List<SlaRelationInfo> SearchServicebyItem(string filter, int? slaId, int? userId, bool onlyActive, RenlazaType type, RenlazaType? caseType, int? projectId = null)
        {
            // Pasar a Upper
            filter = filter.Trim().ToUpper();

            //Instancia al serviceOpenedDao
            var serviceDao = new ServiceOpenedDAO(this.context);

            // Filtro para usar en ServiceOpened
            ServiceStage? stage = null;

            // Only when onlyActive is set is the service search limited to the Operation stage.
            // Otherwise stage stays null.
            if (onlyActive)
            {
                stage = ServiceStage.Operation;
            }

            // The user filter is passed as null, which ListSearch turns into always true. Results
            // are ordered by service name.
            return ListSearch(SpecificClause(null, slaId, userId, type), null, serviceDao.WhereClause(filter).And(serviceDao.GeneralClause(caseType, projectId, null, stage))).OrderBy(x => x.ServiceName).ToList();
        }

        /// <summary>
        /// Busca los item que no estan relacionados con el servicio
        /// </summary>
        /// <param name="filter">Filtro</param>
        /// <param name="projectId">Id Proyecto</param>
        /// <param name="serviceId">Id Servicio</param>
        /// <param name="type">Type</param>
        /// <returns>Retorna la lista de item</returns>
        [ExceptionCallHandler]
        public List<SlaRelationInfo> SearchItemnoService(string filter, int projectId, int serviceId, RenlazaType type)
        {
            // Instancia UserDAO
            var dao = new UserDAO(this.context);
            // Both sides are uppercased, so the search on name, user name or e-mail ignores case.
            var text = filter.Trim().ToUpper();
            Expression<Func<UserInfo, Boolean>> filterUser = x => x.Name.ToUpper().Contains(text) || x.UserName.ToUpper().Contains(text) || x.Email.ToUpper().Contains(text);

            // Keeps users of the project with the given type and drops those that already have any
            // SlaUser row for this service, whatever its SLA.
            Expression<Func<UserInfo, Boolean>> filterProject =
                       x => context.ProjectUsers.Where(s => s.ProjectId == projectId && s.Type == type).Select(s => s.UserId).Contains(x.Id)
                                                    && !context.SlaUsers.Where(s => s.ServiceId == serviceId).Select(s => s.UserId).Contains(x.Id);

            // Only the id and name are filled, and sorting happens after the projection.
            return dao.List(filterUser.And(filterProject)).Select(y => new SlaRelationInfo()
            {
                ItemId = y.Id,
                ItemName = y.Name

            }).OrderBy(x => x.ItemName).ToList();
        }

        /// <summary>
        /// Busca los servicios que no estan relacionados con el item
        /// </summary>
        /// <param name="filter">Filtro</param>
        /// <param name="projectId">Id Proyecto</param>
        /// <param name="userId">Id del item</param>
        /// <param name="type">Type</param>
        /// <returns>Retorna la lista de servicios</returns>
        [ExceptionCallHandler]
        public List<SlaRelationInfo> SearchServicenoItem(string filter, int projectId, int userId, RenlazaType type)
        {
            ServiceOpenedDAO daoService = new ServiceOpenedDAO(this.context);
            var filterService = daoService.WhereClause(filter);
            // Keeps services of the project and drops those already linked to this user through
            // any SlaUser row.
            Expression<Func<ServiceOpenedInfo, Boolean>> filterProject = x => x.ProjectId == projectId
                                                                              && !context.SlaUsers.Where(s => s.UserId == userId).Select(s => s.ServiceId).Contains(x.Id);

            // Only ServiceId and ServiceName are filled. The result is sorted by service name.
            return daoService.List(filterService.And(filterProject)).Select(y => new SlaRelationInfo()
            {
                ServiceId = y.Id,
                ServiceName = y.Name
            }).OrderBy(x => x.ServiceName).ToList();
        }

        #endregion
    }
}
