using Renlaza.QUAMELIO.Data.Context;
using Renlaza.QUAMELIO.Entities;
using Renlaza.ASMS.Data.Access;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Exceptions;
using Renlaza.CMDB.Data.Access;
using Renlaza.CMDB.Entities;
using Renlaza.Common.Exceptions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Dynamic;
using System.Linq.Expressions;

namespace Renlaza.QUAMELIO.Data.Access
{
    /// <summary>
    /// Class SLA CI DAO
    /// </summary>
    public class SlaCiDAO : BaseDAO<SlaCiInfo, QUAMELIOContext>
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="context"></param>
        public SlaCiDAO(QUAMELIOContext context) : base(context) { }

        /// <summary>
        /// Adds new register into table.
        /// </summary>
        /// <param name="slaId">SlaId value.</param>
        /// <param name="ciId">CiId value.</param>
        /// <param name="serviceId">ServiceId value.</param>
        public void Add(int? slaId, int ciId, int serviceId)
        {
            // SlaId may be null, which records a CI–service link with no agreement.
            this.Add(new SlaCiInfo
            {
                CiId = ciId,
                ServiceId = serviceId,
                SlaId = slaId
            });
        }

        /// <summary>
        /// Deletes a register from table.
        /// </summary>
        /// <param name="serviceId">ServiceId value.</param>
        /// <param name="ciId">CiId value.</param>
        public void Delete(int serviceId, int ciId)
        {
            // Only the ServiceId and CiId pair is given to locate the row; SlaId is not set.
            this.Delete(new SlaCiInfo
            {
                CiId = ciId,
                ServiceId = serviceId
            });
        }

        /// <summary>
        /// Updates a register into table.
        /// </summary>
        /// <param name="slaId">SlaId value.</param>
        /// <param name="ciId">CiId value.</param>
        /// <param name="serviceId">ServiceId value.</param>
        public void Update(int? slaId, int ciId, int serviceId)
        {
            this.Update(new SlaCiInfo
            {
                CiId = ciId,
                ServiceId = serviceId,
                SlaId = slaId
            });
        }

        /// <summary>
        /// Return services avaible into agreement.
        /// </summary>
        /// <param name="filter">Filter value</param>
        /// <param name="filterCI">CI filter value.</param>
        /// <param name="filterService">Service filter value.</param>
        /// <returns>List with services available</returns>
        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public List<SlaRelationInfo> ListSearch(Expression<Func<SlaCiInfo, bool>> filter = null,
                                                Expression<Func<CIOpenedInfo, bool>> filterCI = null,
                                                Expression<Func<ServiceOpenedInfo, bool>> filterService = null)
        {
            //Filters
            if (filter == null)
                filter = x => true;
            // Each filter left null becomes always-true, so that side of the join is not narrowed.
            if (filterCI == null)
                filterCI = x => true;
            if (filterService == null)
                filterService = x => true;



            // CIs and services are inner-joined, so a relation whose CI or service fails its
            // filter is dropped. The SLA is a left join, so rows without an agreement stay with
            // SlaName null. ToList runs the query before SlaRelationInfo is built in memory.
            var result = context.SlaCis.Where(filter)
            .Join(context.CIOpeneds.Where(filterCI), x => x.CiId, y => y.Id, (x, y) => new { x.CiId, x.ServiceId, x.SlaId, ItemName = y.Name })
            .Join(context.ServiceOpened.Where(filterService), x => x.ServiceId, y => y.Id, (x, y) => new { x.CiId, x.ServiceId, x.SlaId, x.ItemName, ServiceName = y.Name })
            .GroupJoin(context.SlaOpeneds, x => x.SlaId, y => y.Id, (a, c) => new { a, c = c.DefaultIfEmpty() })
            .SelectMany(z => z.c.Select(m => new { n = z.a, SlaName = m.Name }))
            .ToList().Select(y => new SlaRelationInfo
            {
                ItemId = y.n.CiId,
                ServiceId = y.n.ServiceId,
                SlaId = y.n.SlaId,
                ItemName = y.n.ItemName,
                ServiceName = y.n.ServiceName,
                SlaName = y.SlaName
            }
            ).ToList();

            return result;
        }

        #region Specific Conditions

        /// <summary>
        /// Specific conditions.
        /// </summary>
        /// <param name="serviceId">ServiceId value.</param>
        /// <param name="slaId">SlaId value.</param>
        /// <param name="ciId">CiId value.</param>
        /// <param name="type">RenlazaType value.</param>
        /// <returns></returns>
        private Expression<Func<SlaCiInfo, bool>> SpecificClause(int? serviceId, int? slaId, int? ciId, RenlazaType? type)
        {

            // Each id that has a value narrows the relation rows; with all ids null every relation
            // matches.
            Expression<Func<SlaCiInfo, bool>> result = x => true;

            if (serviceId.HasValue)
                result = result.And(x => x.ServiceId == serviceId.Value);

            if (slaId.HasValue)
                result = result.And(x => x.SlaId == slaId.Value);

            if (ciId.HasValue)
                result = result.And(x => x.CiId == ciId.Value);

            return result;
        }

        #endregion

        /// <summary>
        /// Gets list collection AgreementServices filtered.
        /// </summary>
        /// <param name="serviceId">ServiceId value.</param>
        /// <param name="slaId">SlaId value.</param>
        /// <param name="ciId">CiId value.</param>
        /// <param name="type">RenlazaType value.</param>
        /// <param name="projectId">ProjectId value.</param>
        /// <returns>List collection AgreementServices.</returns>
        public List<SlaRelationInfo> List(int? serviceId, int? slaId, int? ciId, RenlazaType? type, int? projectId = null)
        {

            // The project only narrows the service side of the join, never the CI side.
            Expression<Func<ServiceOpenedInfo, bool>> serviceFilter = x => true;
            if (projectId.HasValue)
                serviceFilter = x => x.ProjectId == projectId;

            return this.ListSearch(filter: SpecificClause(serviceId, slaId, ciId, type), filterService: serviceFilter);

        }


        /// <summary>
        /// Gets list collection AgreementServices filtered.
        /// </summary>
        /// <param name="serviceId">ServiceId value.</param>
        /// <param name="slaId">SlaId value.</param>
        /// <param name="ciId">CiId value.</param>
        /// <param name="type">RenlazaType value.</param>
        /// <returns>List collection AgreementServices.</returns>
        public List<SlaRelationInfo> ListRules(int? serviceId, int? slaId, int? ciId, RenlazaType? type)
        {

            // Reads the relation table alone with no joins, so only the ids are filled; item,
            // service and SLA names stay null and the order is not set.
            return this.List(this.SpecificClause(serviceId, slaId, ciId, type)).Select(y => new SlaRelationInfo
            {
                ItemId = y.CiId,
                ServiceId = y.ServiceId,
                SlaId = y.SlaId
            }).ToList();

        }

        /// <summary>
        /// Search CIs has service and agreement.
        /// </summary>
        /// <param name="filter">Filter for search.</param>
        /// <param name="serviceId">ServiceId value.</param>
        /// <param name="slaId">SlaId value.</param>
        /// <param name="onlyActive">Only active value.</param>
        /// <param name="type">Is Tyoe field Value.</param>
        /// <param name="projectId">ProjectId value.</param>
        /// <returns>Returns collections search by typed filter.</returns>
        public List<SlaRelationInfo> SearchItembyService(string filter, int? serviceId, int? slaId, bool onlyActive, RenlazaType type, int? projectId = null)
        {
            // A null filter throws here. The text is trimmed and upper-cased before it reaches the
            // CI text clause.
            filter = filter.Trim().ToUpper();
            var cIDAO = new CIOpenedDAO(this.context);
            // The CI id is left null so that every CI related to the service or SLA is a
            // candidate.
            var Condition = this.SpecificClause(serviceId: serviceId, slaId: slaId, ciId: null, type: type);
            // CIs are narrowed both by the text and by project and type, with no category
            // restriction.
            var filterCond = cIDAO.WhereClause(filter).And(cIDAO.GeneralClause(projectId: projectId, type: type, categoryId: null));

            var result = this.ListSearch(filter: Condition, filterCI: filterCond);
            return result.OrderBy(x => x.ItemName).ToList();

        }

        /// <summary>
        /// Searche the service by item.
        /// </summary>
        /// <param name="filter">The filter.</param>
        /// <param name="slaId">The sla.</param>
        /// <param name="ciId">The ci identifier.</param>
        /// <param name="onlyActive">if set to <c>true</c> [only active].</param>
        /// <param name="type">The type.</param>
        /// <param name="caseType">Type of the case.</param>
        /// <param name="projectId">The project identifier.</param>
        /// <returns></returns>
        public List<SlaRelationInfo> SearchServicebyItem(string filter, int? slaId, int? ciId, bool onlyActive, RenlazaType type, RenlazaType? caseType, int? projectId = null)
        {
            filter = filter.Trim().ToUpper();
            var serviceDAO = new ServiceOpenedDAO(this.context);
            // Without onlyActive services of any stage qualify; with it only those whose state
            // behaves as Operation.
            ServiceStage? stage = null;
            if (onlyActive)
                stage = ServiceStage.Operation;
            var Condition = this.SpecificClause(serviceId: null, slaId: slaId, ciId: ciId, type: type);
            // No folder is given, so folder membership does not restrict the services.
            var cleanFilter = serviceDAO.WhereClause(filter).And(serviceDAO.GeneralClause(caseType, projectId, null, stage));
            var result = this.ListSearch(filter: Condition, filterService: cleanFilter);
            return result.OrderBy(x => x.ServiceName).ToList();

        }

        /// <summary>
        /// Searches the name of the item no service.
        /// </summary>
        /// <param name="filter">The filter.</param>
        /// <param name="projectId">The project identifier.</param>
        /// <param name="serviceId">The service identifier.</param>
        /// <param name="type">The type.</param>
        /// <returns></returns>
        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public List<SlaRelationInfo> SearchItemnoService(string filter, int projectId, int serviceId, RenlazaType type)
        {

            var cIDAO = new CIOpenedDAO(this.context);
            // Keeps only CIs not yet linked to this service. The subquery stays inside the
            // expression so it runs in the database.
            Expression<Func<CIOpenedInfo, bool>> cleanFilter = data => !context.SlaCis.Where(s => s.ServiceId == serviceId).Select(s => s.CiId).Contains(data.Id);
            // Unlike the search methods above, the filter text is passed through without trimming
            // or upper-casing.
            var result = cIDAO.List(cIDAO.WhereClause(filter).And(cIDAO.GeneralClause(projectId: projectId, type: type, categoryId: null)).And(cleanFilter));
            var list = result.Select(y => new SlaRelationInfo
            {
                ItemId = y.Id,
                ItemName = y.Name
            }).ToList();

            return list.OrderBy(x => x.ItemName).ToList();

        }

        /// <summary>
        /// Search Service no has CI
        /// </summary>
        /// <param name="filter">Filter field value.</param>
        /// <param name="projectId">ProjectId field value.</param>
        /// <param name="ciId">CiId field value.</param>
        /// <param name="type">Type field value.</param>
        /// <returns>Service availables by typed filtes.</returns>
        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public List<SlaRelationInfo> SearchServicenoItem(string filter, int projectId, int ciId, RenlazaType type)
        {

            var serviceDAO = new ServiceOpenedDAO(this.context);
            // Candidate services must belong to the project and must not already be linked to this
            // CI.
            Expression<Func<ServiceOpenedInfo, bool>> cleanFilter = data => data.ProjectId == projectId && !context.SlaCis.Where(s => s.CiId == ciId).Select(s => s.ServiceId).Contains(data.Id);
            var result = serviceDAO.List(serviceDAO.WhereClause(filter).And(cleanFilter));
            var list = result.Select(y => new SlaRelationInfo
            {
                ServiceId = y.Id,
                ServiceName = y.Name
            }).ToList();

            return list.OrderBy(x => x.ServiceName).ToList();
        }
    }
}
