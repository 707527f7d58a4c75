using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using Renlaza.QUAMELIO.Data.Context;
using Renlaza.QUAMELIO.Entities;
using Renlaza.ASMS.Data.Access;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Exceptions;

namespace Renlaza.QUAMELIO.Data.Access
{
    /// <summary>
    /// Clase de acceso a datos para relacionar SLAs con compañias
    /// </summary>
    public class SlaCompanyDAO : BaseDAO<SlaCompanyInfo, QUAMELIOContext>
    {
        /// <summary>
        /// Crear instancia
        /// </summary>
        /// <param name="context">contexto</param>
        public SlaCompanyDAO(QUAMELIOContext context) : base(context)
        {
        }

        /// <summary>
        /// Agregar nuevo elemento en la base de datos a partir de sus componentes
        /// </summary>
        /// <param name="slaId">id SLA</param>
        /// <param name="companyId">id de la compañia</param>
        /// <param name="serviceId">id del servicio</param>
        /// <param name="type">tipo de aplicación</param>
        public void Add(int? slaId, int companyId, int serviceId, RenlazaType type)
        {
            Add(new SlaCompanyInfo
            {
                CompanyId = companyId,
                ServiceId = serviceId,
                SlaId = slaId,
                Type = type
            });
        }

        /// <summary>
        /// Eliminar el elemento que coincida con su identificador
        /// </summary>
        /// <param name="serviceId">id del servicio</param>
        /// <param name="companyId">id de la compañia</param>
        /// <param name="type">tipo de aplicación</param>
        public void Delete(int serviceId, int companyId, RenlazaType type)
        {
            // SlaId is left unset here, so only company, service and type are supplied to the base
            // Delete.
            Delete(new SlaCompanyInfo
            {
                CompanyId = companyId,
                ServiceId = serviceId,
                Type = type
            });
        }

        /// <summary>
        /// Actualizar elemento en la base de datos a partir de sus componentes
        /// </summary>
        /// <param name="slaId">id SLA</param>
        /// <param name="companyId">id de la compañia</param>
        /// <param name="serviceId">id del servicio</param>
        /// <param name="type">tipo de aplicación</param>
        public void Update(int? slaId, int companyId, int serviceId, RenlazaType type)
        {
            Update(new SlaCompanyInfo
            {
                CompanyId = companyId,
                ServiceId = serviceId,
                SlaId = slaId,
                Type = type
            });
        }

        /// <summary>
        /// Combinar informacion (Join) y obtener listado de relaciones
        /// </summary>
        /// <param name="filter">filtro</param>
        /// <param name="filterCompany">filtro de compañia</param>
        /// <param name="filterService">filtro de servicio</param>
        /// <returns>listado</returns>
        [ExceptionCallHandler]
        public List<SlaRelationInfo> ListSearch(
            Expression<Func<SlaCompanyInfo, bool>> filter = null,
            Expression<Func<CompanyInfo, bool>> filterCompany = null,
            Expression<Func<ServiceOpenedInfo, bool>> filterService = null)
        {
            // Each missing filter becomes an always-true expression, so every Where call gets one.
            // With all three null, every stored relation that has a matching company and service
            // is listed.
            if (filter == null)
                filter = x => true;

            if (filterCompany == null)
                filterCompany = x => true;

            if (filterService == null)
                filterService = x => true;
            
            // Companies and ServiceOpened are inner joins, so a relation whose company or service
            // fails its filter is dropped. SlaOpeneds is a left join through GroupJoin plus
            // DefaultIfEmpty, so relations with a null SlaId or no matching SLA are still
            // returned, with SlaName left null. The first ToList ends the database query, and the
            // mapping into SlaRelationInfo runs in memory.
            return context.SlaCompanies.Where(filter)
                .Join(context.Companies.Where(filterCompany),
                    x => x.CompanyId,
                    y => y.Id,
                    (x, y) => new { ItemId = x.CompanyId, x.ServiceId, x.SlaId, ItemName = y.Name })
                .Join(context.ServiceOpened.Where(filterService),
                    x => x.ServiceId,
                    y => y.Id,
                    (x, y) => new { x.ItemId, x.ServiceId, x.SlaId, x.ItemName, ServiceName = y.Name })
                .GroupJoin(context.SlaOpeneds,
                    x => x.SlaId,
                    y => y.Id,
                    (a, c) => new { a, z = c.DefaultIfEmpty() })
                .SelectMany(x => x.z.Select(m => new { x.a, SlaName = m.Name }))
                .ToList()
                .Select(y => new SlaRelationInfo
                {
                    ItemId = y.a.ItemId,
                    ItemName = y.a.ItemName,
                    ServiceId = y.a.ServiceId,
                    ServiceName = y.a.ServiceName,
                    SlaId = y.a.SlaId,
                    SlaName = y.SlaName
                }).ToList();
        }

        /// <summary>
        /// Especificar cláusula dependiendo de los filtros
        /// </summary>
        /// <param name="serviceId">id del servicio</param>
        /// <param name="slaId">id del Acuerdo</param>
        /// <param name="companyId">id de la compañia</param>
        /// <param name="type">tipo de aplicación</param>
        /// <returns>filtro generado</returns>
        private Expression<Func<SlaCompanyInfo, bool>> SpecificClause(int? serviceId, int? slaId, int? companyId, RenlazaType? type)
        {
            // The chain starts from true so each And only narrows it. With all four arguments
            // null, no rows are excluded.
            Expression<Func<SlaCompanyInfo, bool>> filter = x => true;

            if (serviceId.HasValue)
                filter = filter.And(x => x.ServiceId == serviceId.Value);

            if (slaId.HasValue)
                filter = filter.And(x => x.SlaId == slaId.Value);

            if (companyId.HasValue)
                filter = filter.And(x => x.CompanyId == companyId.Value);

            if (type.HasValue)
                filter = filter.And(x => x.Type == type.Value);

            return filter;
        }

        /// <summary>
        /// Obtener listado de compañias a partir de un servicio
        /// </summary>
        /// <param name="serviceId">id del servicio</param>
        /// <param name="slaId">id del Acuerdo</param>
        /// <param name="companyId">id de la compañia</param>
        /// <param name="type">tipo de aplicación</param>
        /// <param name="projectId">id del proyecto</param>
        /// <returns>listado</returns>
        public List<SlaRelationInfo> List(int? serviceId, int? slaId, int? companyId, RenlazaType? type, int? projectId = null)
        {
            Expression<Func<ServiceOpenedInfo, bool>> filterServiceOpened = x => true;

            // This replaces the always-true default only when a project is given. Without one,
            // services from every project are kept.
            if (projectId.HasValue)
                filterServiceOpened = x => x.ProjectId == projectId;

            // No company filter is passed here. Sorting by ItemName happens in memory on the
            // returned list.
            return ListSearch(SpecificClause(serviceId, slaId, companyId, type), null, filterServiceOpened)
                .OrderBy(x => x.ItemName).ToList();
        }

        /// <summary>
        /// Traer reglas guardadas
        /// </summary>
        /// <param name="serviceId">id del servicio</param>
        /// <param name="slaId">id del Acuerdo</param>
        /// <param name="companyId">id de la compañia</param>
        /// <param name="type">tipo de aplicación</param>
        /// <returns>elemento leido</returns>
        public List<SlaRelationInfo> ListRules(int? serviceId, int? slaId, int? companyId, RenlazaType? type)
        {
            // Only the ids are copied: ItemId takes CompanyId, and ItemName, ServiceName and
            // SlaName stay empty. Type is not carried into the result.
            return List(SpecificClause(serviceId, slaId, companyId, type))
                .Select(y => new SlaRelationInfo
                {
                    ItemId = y.CompanyId,
                    ServiceId = y.ServiceId,
                    SlaId = y.SlaId
                }).ToList();
        }

        /// <summary>
        /// Buscar compañias relacionadas con el servicio
        /// </summary>
        /// <param name="filter">filtro de busqueda</param>
        /// <param name="serviceId">id del servicio</param>
        /// <param name="slaId">id del Acuerdo</param>
        /// <param name="onlyActive">activos</param>
        /// <param name="type">tipo de aplicación</param>
        /// <param name="projectId">id del proyecto</param>
        /// <returns>listado</returns>
        public List<SlaRelationInfo> SearchItembyService(string filter, int? serviceId, int? slaId, bool onlyActive, RenlazaType type, int? projectId = null)
        {
            // filter must not be null, because Trim would throw. It is trimmed and upper-cased
            // before WhereClause receives it.
            filter = filter.Trim().ToUpper();

            var companyDAO = new CompanyDAO(context);

            // companyId is passed as null, so every company related to the service is considered.
            // The company side is then narrowed by the text filter and by GeneralClause.
            return ListSearch(SpecificClause(serviceId, slaId, null, type), companyDAO.WhereClause(filter).And(companyDAO.GeneralClause(onlyActive, type, projectId)))
                .OrderBy(x => x.ItemName).ToList();
        }

        /// <summary>
        /// Buscar servicios relacionados con la compañia
        /// </summary>
        /// <param name="filter">filtro de busqueda</param>
        /// <param name="slaId">id del Acuerdo</param>
        /// <param name="companyId">id de la compañia</param>
        /// <param name="onlyActive">activos</param>
        /// <param name="type">tipo de aplicación</param>
        /// <param name="caseType">tipo de caso</param>
        /// <param name="projectId">id del proyecto</param>
        /// <returns>listado</returns>
        public List<SlaRelationInfo> SearchServicebyItem(string filter, int? slaId, int? companyId, bool onlyActive, RenlazaType type, RenlazaType? caseType, int? projectId = null)
        {
            // filter must not be null, because Trim would throw. It is trimmed and upper-cased
            // before WhereClause receives it.
            filter = filter.Trim().ToUpper();

            var serviceDAO = new ServiceOpenedDAO(context);

            // onlyActive maps to the Operation stage. When it is false, stage goes to
            // GeneralClause as null.
            ServiceStage? stage = null;
            if (onlyActive)
                stage = ServiceStage.Operation;

            // serviceId is passed as null, so every service related to the company is considered.
            // The result is sorted by ServiceName rather than ItemName.
            return ListSearch(SpecificClause(null, slaId, companyId, type), null,
                serviceDAO.WhereClause(filter)
                .And(serviceDAO.GeneralClause(caseType, projectId, null, stage, RepositoryType.Service)))
                .OrderBy(x => x.ServiceName).ToList();
        }

        /// <summary>
        /// Buscar compañias que no tengan nada que ver con el servicio
        /// </summary>
        /// <param name="projectId">id del proyecto</param>
        /// <param name="serviceId">id del servicio</param>
        /// <param name="type">tipo de aplicación</param>
        /// <param name="filter">filtro</param>
        /// <returns>listado</returns>
        [ExceptionCallHandler]
        public List<SlaRelationInfo> SearchItemnoService(string filter, int projectId, int serviceId, RenlazaType type)
        {
            // Unlike the searches above, filter reaches WhereClause as given, without Trim or
            // ToUpper.
            var companyDAO = new CompanyDAO(context);
            
            // A company is kept when it belongs to the project with TypeId equal to the numeric
            // value of type. It must also have no relation with this service for the same type.
            // Only ItemId and ItemName are filled.
            var none = companyDAO.List(companyDAO.WhereClause(filter)
                .And(x => context.ProjectCompanies.Where(s => s.ProjectId == projectId && s.TypeId == (int)type)
                    .Select(s => s.CompanyId).Contains(x.Id)
                    && !context.SlaCompanies.Where(s => s.ServiceId == serviceId && s.Type == type)
                .Select(s => s.CompanyId).Contains(x.Id)))
                .Select(y => new SlaRelationInfo
                {
                    ItemId = y.Id,
                    ItemName = y.Name
                })
                .ToList();

            return none.OrderBy(x => x.ItemName).ToList();
        }

        /// <summary>
        /// Buscar servicios que no tengan nada que ver con la compañia
        /// </summary>
        /// <param name="filter">filtro</param>
        /// <param name="projectId">id del proyecto</param>
        /// <param name="companyId">id de la compañia</param>
        /// <param name="type">tipo de aplicación</param>
        /// <returns>listado</returns>
        [ExceptionCallHandler]
        public List<SlaRelationInfo> SearchServicenoItem(string filter, int projectId, int companyId, RenlazaType type)
        {
            var serviceDAO = new ServiceOpenedDAO(context);

            // A service is kept when it belongs to the project and has no relation with this
            // company for the given type. Only ServiceId and ServiceName are filled.
            var some = serviceDAO.List(serviceDAO.WhereClause(filter)
                .And(x => x.ProjectId == projectId
                    && !context.SlaCompanies.Where(s => s.CompanyId == companyId && s.Type == type)
                .Select(s => s.ServiceId).Contains(x.Id)))
                .Select(y => new SlaRelationInfo
                {
                    ServiceId = y.Id,
                    ServiceName = y.Name
                })
                .ToList();

            return some.OrderBy(x => x.ServiceName).ToList();
        }
    }
}
