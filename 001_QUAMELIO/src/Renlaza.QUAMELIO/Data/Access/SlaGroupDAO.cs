using Renlaza.QUAMELIO.Data.Context;
using Renlaza.QUAMELIO.Entities;
using Renlaza.ASMS.Data.Access;
using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Exceptions;
using Renlaza.Common.Exceptions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace Renlaza.QUAMELIO.Data.Access
{
    /// <summary>
    /// Clase de acceso a datos para el acuerdo de nivel de servicio.
    /// </summary>
    public class SlaGroupDAO : BaseDAO<SlaGroupInfo, QUAMELIOContext>
    {
        #region Constructors

        /// <summary>
        /// Constructor con contexto
        /// </summary>
        /// <param name="context">Contexto de acceso a datos</param>
        public SlaGroupDAO(QUAMELIOContext context) : base(context)
        {
        }

        #endregion Constructors

        #region Public Methods

        /// <summary>
        /// Método para agregar un elemento deacuerdo
        /// </summary>
        /// <param name="slaId">Id del SLA</param>
        /// <param name="groupId">Id del grupo</param>
        /// <param name="serviceId">Id del servicio</param>
        /// <param name="type">Id del tipo</param>
        public void Add(int? slaId, int groupId, int serviceId, RenlazaType type)
        {
            // SlaId may be null, which records a group–service link of this type with no
            // agreement.
            Add(new SlaGroupInfo
            {
                GroupId = groupId,
                ServiceId = serviceId,
                SlaId = slaId,
                Type = type
            });
        }

        /// <summary>
        /// Elimina un acuerdo de nivel de servicio de la base de datos
        /// </summary>
        /// <param name="serviceId">Identificador del servicio</param>
        /// <param name="groupId">Identificador del grupo</param>
        /// <param name="type">Tipo de relación</param>
        public void Delete(int serviceId, int groupId, RenlazaType type)
        {
            // The row is located by service, group and relation type; SlaId is not set.
            Delete(new SlaGroupInfo { GroupId = groupId, ServiceId = serviceId, Type = type });
        }

        /// <summary>
        /// Método para actualizar un elemento deacuerdo
        /// </summary>
        /// <param name="slaId">Id del SLA</param>
        /// <param name="groupId">Id del grupo</param>
        /// <param name="serviceId">Id del servicio</param>
        /// <param name="type">Id del tipo</param>
        public void Update(int? slaId, int groupId, int serviceId, RenlazaType type)
        {
            Update(new SlaGroupInfo
            {
                GroupId = groupId,
                ServiceId = serviceId,
                SlaId = slaId,
                Type = type
            });
        }

        /// <summary>
        /// Busca las relaciones dependiendo del filtro
        /// </summary>
        /// <param name="filter">Filtro de la busqueda</param>
        /// <returns>Lista de SlaRelationInfo</returns>
        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public List<SlaRelationInfo> ListSearch(Expression<Func<SlaGroupInfo, bool>> filter = null, Expression<Func<GroupInfo, bool>> filterGroup = null, Expression<Func<ServiceOpenedInfo, bool>> filterService = null)
        {

            // A null filter becomes always-true, so that side of the joins is not narrowed.
            filter = filter ?? (x => true);
            filterGroup = filterGroup ?? (x => true);
            filterService = filterService ?? (x => true);

            //Busca los grupos
            var groups = context.SlaGroups.Where(filter).Join(context.Groups.Where(filterGroup),
                x => x.GroupId,
                y => y.Id,
                (x, y) => new { ItemId = x.GroupId, x.ServiceId, x.SlaId, ItemName = y.Name });

            //Busca los servicios
            var services = context.ServiceOpened.Where(filterService);

            // Groups and services are inner joins, so a relation whose group or service fails its
            // filter is dropped. Up to the ToList below nothing is executed, and everything runs
            // as one database query.
            var relations = groups.Join(services,
                x => x.ServiceId,
                y => y.Id,
                (x, y) => new { x.ItemId, x.ServiceId, x.SlaId, x.ItemName, ServiceName = y.Name });

            //Busca los acuerdos      
            var result = relations.GroupJoin(context.SlaOpeneds,
                x => x.SlaId,
                y => (int?)y.Id,
                (a, c) => new { a, c = c.DefaultIfEmpty() })
                .SelectMany(z => z.c.Select(m => new { n = z.a, SlaName = m.Name })).ToList();

            // Names are copied in memory after ToList. A relation with no agreement, or whose
            // agreement row is missing, keeps its SlaId and gets a null SlaName from the left join
            // above.
            return result.Select(y => new SlaRelationInfo
            {
                ItemId = y.n.ItemId,
                ItemName = y.n.ItemName,
                ServiceId = y.n.ServiceId,
                ServiceName = y.n.ServiceName,
                SlaId = y.n.SlaId,
                SlaName = y.SlaName
            }).ToList();
        }

        /// <summary>
        /// Clausula especifica
        /// </summary>
        /// <param name="serviceId">serviceId</param>
        /// <param name="slaId">slaId</param>
        /// <param name="groupId">groupId</param>
        /// <param name="type">Tipo</param>
        /// <returns>Regrresa la expression </returns>
        private Expression<Func<SlaGroupInfo, bool>> SpecificClause(int? serviceId, int? slaId, int? groupId, RenlazaType? type)
        {
            // Unlike the CI version, the relation type is applied here, so the same service and
            // group pair can hold separate rows per type.
            Expression<Func<SlaGroupInfo, bool>> expression = x => true;
            if (serviceId.HasValue)
            {
                expression = expression.And(x => x.ServiceId == serviceId.Value);
            }
            if (slaId.HasValue)
            {
                expression = expression.And(x => x.SlaId == slaId.Value);
            }
            if (groupId.HasValue)
            {
                expression = expression.And(x => x.GroupId == groupId.Value);
            }
            if (type.HasValue)
            {
                expression = expression.And(x => x.Type == type.Value);
            }
            return expression;
        }

        /// <summary>
        /// Lista los acuerdos de nivel de servicio
        /// </summary>
        /// <param name="serviceId">Id del servicio</param>
        /// <param name="slaId">Id del acuerdo de nivel de servicio</param>
        /// <param name="groupId">Id del grupo</param>
        /// <param name="type">Tipo de relacion</param>
        /// <param name="projectId">Id del proyecto</param>
        /// <returns>Lista acuerdos de servicios disponibles</returns>
        public List<SlaRelationInfo> List(int? serviceId, int? slaId, int? groupId, RenlazaType? type, int? projectId = null)
        {
            Expression<Func<ServiceOpenedInfo, bool>> projectContions = x => true;
            // The project narrows only the services; groups are not checked against it.
            if (projectId.HasValue)
                projectContions = x => x.ProjectId == projectId;
            // Results are ordered by group name.
            return ListSearch(SpecificClause(serviceId, slaId, groupId, type), filterService: projectContions).OrderBy(x => x.ItemName).ToList();
        }

        /// <summary>
        /// Lista los acuerdos de nivel de servicio
        /// </summary>
        /// <param name="serviceId">Id del servicio</param>
        /// <param name="slaId">Id del acuerdo de nivel de servicio</param>
        /// <param name="groupId">Id del grupo</param>
        /// <param name="type">Tipo de relacion</param>
        /// <returns>Lista acuerdos de servicios disponibles</returns>
        public List<SlaRelationInfo> ListRules(int? serviceId, int? slaId, int? groupId, RenlazaType? type)
        {
            // Reads the relation table alone, so only ids are filled and names stay null; the
            // order is not set.
            return List(SpecificClause(serviceId, slaId, groupId, type)).Select(y => new SlaRelationInfo
            {
                ItemId = y.GroupId,
                ServiceId = y.ServiceId,
                SlaId = y.SlaId
            }).ToList();
        }

        /// <summary>
        /// Busca acuerdos de servicio x item
        /// </summary>
        /// <param name="filter">Filtro</param>
        /// <param name="serviceId">Servicio asociado</param>
        /// <param name="slaId">Acuerdo de servicio asociado</param>
        /// <param name="onlyActive">Unicamente activos</param>
        /// <param name="type">Tipo de acuerdo de servicio</param>
        /// <param name="projectId">Id del proyecto</param>
        /// <returns>Resultados de los acuerdos de servicio</returns>
        public List<SlaRelationInfo> SearchItembyService(string filter, int? serviceId, int? slaId, bool onlyActive, RenlazaType type, int? projectId = null)
        {
            // A null filter throws here. The text is trimmed and upper-cased before the group text
            // clause.
            filter = filter.Trim().ToUpper();
            var groupDAO = new GroupDAO(context);
            // The group id is left null so every group related to the service or SLA is a
            // candidate; onlyActive, type and project are handed to the group clause.
            return ListSearch(SpecificClause(serviceId, slaId, null, type), groupDAO.WhereClause(filter).And(groupDAO.GeneralClause(onlyActive, type, projectId))).OrderBy(x => x.ItemName).ToList();
        }

        /// <summary>
        /// Buscar servicio x item
        /// </summary>
        /// <param name="filter">Filtro</param>
        /// <param name="slaId">Acuerdo de servicio asociado</param>
        /// <param name="groupId">Grupo asociado</param>
        /// <param name="onlyActive">Unicamente activos</param>
        /// <param name="type">Tipo de acuerdo de servicio</param>
        /// <param name="caseType">Tipo de caso</param>
        /// <param name="projectId">Id del proyecto</param>
        /// <returns>Resultados tipo de servicio</returns>
        public List<SlaRelationInfo> SearchServicebyItem(string filter, int? slaId, int? groupId, bool onlyActive, RenlazaType type, RenlazaType? caseType, int? projectId = null)
        {
            filter = filter.Trim().ToUpper();
            var serviceOpenedDAO = new ServiceOpenedDAO(context);
            ServiceStage? stage = null;
            // onlyActive limits services to states whose behavior is Operation; otherwise any
            // stage qualifies.
            if (onlyActive)
                stage = ServiceStage.Operation;
            // The group filter is passed as null, so any group matches; only the services are
            // narrowed, and there is no folder restriction.
            return ListSearch(SpecificClause(null, slaId, groupId, type), null, serviceOpenedDAO.WhereClause(filter).And(serviceOpenedDAO.GeneralClause(caseType, projectId, null, stage))).OrderBy(x => x.ServiceName).ToList();
        }

        /// <summary>
        /// Busca los items sin servicio
        /// </summary>
        /// <param name="filter">Filtro</param>
        /// <param name="projectId">Identificador del proyecto</param>
        /// <param name="serviceId">Identificador del servicio</param>
        /// <param name="type">Tipo de relación</param>
        /// <returns>Lista de items</returns>
        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public List<SlaRelationInfo> SearchItemnoService(string filter, int projectId, int serviceId, RenlazaType type)
        {
            var groupDAO = new GroupDAO(context);
            // Groups assigned to the project with this relation type.
            var expression =
                from e in context.ProjectGroups
                where (e.ProjectId == projectId) && (e.Type == type)
                select e.GroupId;
            // Groups already linked to the service with this relation type.
            var expressionDos =
                from e in context.SlaGroups
                where (e.ServiceId == serviceId) && (e.Type == type)
                select e.GroupId;
            // Candidates are groups in the project that are not yet linked to the service. Both
            // subqueries are left as queries rather than lists, so they are not run on their own.
            var groups = from e in groupDAO.List(groupDAO.WhereClause(filter).And(x => expression.Contains(x.Id) && !expressionDos.Contains(x.Id))) select new SlaRelationInfo { ItemId = e.Id, ItemName = e.Name };
            return groups.OrderBy(x => x.ItemName).ToList();
        }

        /// <summary>
        /// Busca los servicios sin items
        /// </summary>
        /// <param name="filter">Filtro</param>
        /// <param name="projectId">Identificador del proyecto</param>
        /// <param name="groupId">Identificador del grupo</param>
        /// <param name="type">Tipo de relación</param>
        /// <returns>Lista de servicios</returns>
        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public List<SlaRelationInfo> SearchServicenoItem(string filter, int projectId, int groupId, RenlazaType type)
        {
            var serviceOpenedDAO = new ServiceOpenedDAO(context);


            // Keeps services of the project that are not yet linked to this group with this
            // relation type. The filter text is passed through without trimming or upper-casing.
            Expression<Func<ServiceOpenedInfo, bool>> expressionService = x => x.ProjectId == projectId && !(from s in context.SlaGroups
                                                                                                              where (s.GroupId == groupId) && (s.Type == type)
                                                                                                              select s.ServiceId).Contains(x.Id);


            var services = from e in serviceOpenedDAO.List(serviceOpenedDAO.WhereClause(filter).And(expressionService)) select new SlaRelationInfo { ServiceId = e.Id, ServiceName = e.Name };
            return services.OrderBy(x => x.ServiceName).ToList();
        }
        #endregion Puclic Methods
    }
}
