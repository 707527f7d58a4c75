using System.Linq.Dynamic;
using Renlaza.QUAMELIO.Data.Access;
using Renlaza.QUAMELIO.Entities;
using Renlaza.QUAMELIO.Interfaces;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Exceptions;
using Renlaza.ASMS.Interfaces;
using Renlaza.Common;
using Renlaza.Common.Exceptions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Renlaza.QUAMELIO.Business.Rules
{
    /// <summary>
    /// Clase de manejo de items en los repositorios
    /// </summary>
    public partial class Items : IItems, IEvaluable, IApprovable, IRelationable, IHistoriable
    {
        #region metodos públicos

        /// <summary>
        /// Obtiene una lista de items por el texto de búsqueda, pertenecientes a un proyecto y cliente especifico
        /// </summary>
        /// <param name="lstItem">Condiciones de búsqueda</param>
        /// <param name="projectId">Id del proyecto</param>
        /// <param name="type">Tipo de item a obtener, cero para obtener todos</param>
        /// <param name="pageinfo">Parámetros de paginación</param>
        /// <param name="repository">Origen de dónde se va a tomar la búsqueda y cuenta</param>
        /// <returns>Listado de items</returns>
        [ExceptionCallHandler(PolicyType.QUAMELIOPolicy)]
        public List<ItemInfo> SearchbyClient(List<SearchCondition> lstItem, int? projectId, RenlazaType? type = null, PageInfo pageinfo = null, RepositoryType repository = RepositoryType.Opened)
        {
            // The result stays empty when repository is none of the three handled values.
            List<ItemInfo> lstModules = new List<ItemInfo>();
            // The search is always limited to the signed-in user as the customer.
            int? clientId = Generic.GetCurrentUser();
            // The conditions become a single filter string that goes in the filter slot, while
            // text stays null. The free-text overloads do the reverse.
            string filterQuery = SearchCondition.GetFilterQueryList(lstItem);
            switch (repository)
            {
                case RepositoryType.Opened:
                    // The arguments are positional here: text, filter, project, type, customer.
                    // projectId and clientId are both int?, so a change in List's parameter order
                    // would still compile and silently swap the project and customer filters.
                    lstModules = moduleOpenedInfo.List(null, filterQuery, projectId, type, clientId, repository: repository, pageinfo: pageinfo).Select(x => (ItemInfo)x).ToList();
                    break;
                case RepositoryType.All:
                    lstModules = moduleAllInfo.List(null, filterQuery, projectId, type, clientId, repository: repository, pageinfo: pageinfo).Select(x => (ItemInfo)x).ToList();
                    break;
                case RepositoryType.Closed:
                    lstModules = moduleClosedInfo.List(null, filterQuery, projectId, type, clientId, repository: repository, pageinfo: pageinfo).Select(x => (ItemInfo)x).ToList();
                    break;
            }

            return lstModules;
        }

        /// <summary>
        /// Obtiene una lista de items por el texto de búsqueda, pertenecientes a un proyecto especifico
        /// </summary>
        /// <param name="lstItem">Condiciones de búsqueda</param>
        /// <param name="projectIds">Ids del proyecto</param>
        /// <param name="types">Tipos de items a obtener</param>
        /// <param name="pageinfo">Parámetros de paginación</param>
        /// <param name="repository">Origen de dónde se va a tomar la búsqueda y cuenta</param>
        /// <returns>Listado de items</returns>
        [ExceptionCallHandler(PolicyType.QUAMELIOPolicy)]
        public List<ItemInfo> SearchbyClient(List<SearchCondition> lstItem, int[] projectIds = null, RenlazaType[] types = null, PageInfo pageinfo = null, RepositoryType repository = RepositoryType.Opened)
        {
            List<ItemInfo> lstModules = new List<ItemInfo>();
            // This overload is also limited to the signed-in user; only the project and type
            // filters are arrays here.
            int? clientId = Generic.GetCurrentUser();
            string filterQuery = SearchCondition.GetFilterQueryList(lstItem);
            switch (repository)
            {
                case RepositoryType.Opened:
                    // These positional arguments carry the same risk: projectIds, types and
                    // clientId are bound by position and not by name.
                    lstModules = moduleOpenedInfo.List(null, filterQuery, projectIds, types, clientId, repository: repository, pageinfo: pageinfo).Select(x => (ItemInfo)x).ToList();
                    break;
                case RepositoryType.All:
                    lstModules = moduleAllInfo.List(null, filterQuery, projectIds, types, clientId, repository: repository, pageinfo: pageinfo).Select(x => (ItemInfo)x).ToList();
                    break;
                case RepositoryType.Closed:
                    lstModules = moduleClosedInfo.List(null, filterQuery, projectIds, types, clientId, repository: repository, pageinfo: pageinfo).Select(x => (ItemInfo)x).ToList();
                    break;
            }

            return lstModules;
        }

        /// <summary>
        /// Obtiene una lista de items por el texto de búsqueda, pertenecientes a un proyecto especifico
        /// </summary>
        /// <param name="text">Texto de búsqueda</param>
        /// <param name="projectId">Id del proyecto</param>
        /// <param name="type">Tipo de item a obtener, cero para obtener todos</param>
        /// <param name="pageinfo">Parámetros de paginación</param>
        /// <param name="repository">Origen de dónde se va a tomar la búsqueda y cuenta</param>
        /// <returns>Listado de items</returns>
        [ExceptionCallHandler(PolicyType.QUAMELIOPolicy)]
        public List<ItemInfo> SearchbyClient(string text, int? projectId, RenlazaType? type = null, PageInfo pageinfo = null, RepositoryType repository = RepositoryType.Opened)
        {
            // The type is forwarded as given, and this method gives null or zero no special
            // meaning. The customer is the signed-in user.
            List<ItemInfo> lstModules = new List<ItemInfo>();
            int? clientId = Generic.GetCurrentUser();
            switch (repository)
            {
                case RepositoryType.Opened:
                    // text fills the text slot and filter stays null, so no SearchCondition filter
                    // applies.
                    lstModules = moduleOpenedInfo.List(text, null, projectId: projectId, type: type, customerId: clientId, repository: repository, pageinfo: pageinfo).Select(x => (ItemInfo)x).ToList();
                    break;
                case RepositoryType.All:
                    lstModules = moduleAllInfo.List(text, null, projectId: projectId, type: type, customerId: clientId, repository: repository, pageinfo: pageinfo).Select(x => (ItemInfo)x).ToList();
                    break;
                case RepositoryType.Closed:
                    lstModules = moduleClosedInfo.List(text, null, projectId: projectId, type: type, customerId: clientId, repository: repository, pageinfo: pageinfo).Select(x => (ItemInfo)x).ToList();
                    break;
            }

            return lstModules;
        }

        /// <summary>
        /// Obtiene una lista de items por el texto de búsqueda, pertenecientes a un proyecto especifico
        /// </summary>
        /// <param name="text">Texto de búsqueda</param>
        /// <param name="projectIds">Ids del proyecto</param>
        /// <param name="types">Tipo de item a obtener, cero para obtener todos</param>
        /// <param name="pageinfo">Parámetros de paginación</param>
        /// <param name="repository">Origen de dónde se va a tomar la búsqueda y cuenta</param>
        /// <returns>Listado de items</returns>
        [ExceptionCallHandler(PolicyType.QUAMELIOPolicy)]
        public List<ItemInfo> SearchbyClient(string text, int[] projectIds = null, RenlazaType[] types = null, PageInfo pageinfo = null, RepositoryType repository = RepositoryType.Opened)
        {
            List<ItemInfo> lstModules = new List<ItemInfo>();
            // This is the same as the single-project text search, but with project and type
            // arrays; the customer is still the signed-in user.
            int? clientId = Generic.GetCurrentUser();
            switch (repository)
            {
                case RepositoryType.Opened:
                    lstModules = moduleOpenedInfo.List(text, null, projectIds: projectIds, types: types, customerId: clientId, repository: repository, pageinfo: pageinfo).Select(x => (ItemInfo)x).ToList();
                    break;
                case RepositoryType.All:
                    lstModules = moduleAllInfo.List(text, null, projectIds: projectIds, types: types, customerId: clientId, repository: repository, pageinfo: pageinfo).Select(x => (ItemInfo)x).ToList();
                    break;
                case RepositoryType.Closed:
                    lstModules = moduleClosedInfo.List(text, null, projectIds: projectIds, types: types, customerId: clientId, repository: repository, pageinfo: pageinfo).Select(x => (ItemInfo)x).ToList();
                    break;
            }

            return lstModules;
        }

        /// <summary>
        /// Obtiene una lista de items por el texto de búsqueda, pertenecientes a un proyecto y cliente especifico
        /// </summary>
        /// <param name="text">Texto de búsqueda</param>
        /// <param name="clientId">Id del cliente</param>
        /// <param name="projectIds">Ids del proyecto</param>
        /// <param name="types">Tipos de items a obtener</param>
        /// <param name="pageinfo">Parámetros de paginación</param>
        /// <param name="repository">Origen de dónde se va a tomar la búsqueda y cuenta</param>
        /// <returns>Listado de items</returns>
        [ExceptionCallHandler(PolicyType.QUAMELIOPolicy)]
        public List<ItemInfo> SearchbyClient(string text, int? clientId, int[] projectIds = null, RenlazaType[] types = null, PageInfo pageinfo = null, RepositoryType repository = RepositoryType.Opened)
        {
            // The customer comes from the caller, not the session. The second int? is a client id
            // here, while in the (string, int?) overload above it is a project id.
            List<ItemInfo> lstModules = new List<ItemInfo>();
            switch (repository)
            {
                case RepositoryType.Opened:
                    lstModules = moduleOpenedInfo.List(text, null, projectIds: projectIds, types: types, customerId: clientId, repository: repository, pageinfo: pageinfo).Select(x => (ItemInfo)x).ToList();
                    break;
                case RepositoryType.All:
                    lstModules = moduleAllInfo.List(text, null, projectIds: projectIds, types: types, customerId: clientId, repository: repository, pageinfo: pageinfo).Select(x => (ItemInfo)x).ToList();
                    break;
                case RepositoryType.Closed:
                    lstModules = moduleClosedInfo.List(text, null, projectIds: projectIds, types: types, customerId: clientId, repository: repository, pageinfo: pageinfo).Select(x => (ItemInfo)x).ToList();
                    break;
            }

            return lstModules;
        }

        /// <summary>
        /// Obtiene una lista de items por el texto de búsqueda, pertenecientes a una compañia especifica
        /// </summary>
        /// <param name="text">Texto de búsqueda</param>
        /// <param name="companyId">Id de la compañia</param>
        /// <param name="projectIds">Ids del proyecto</param>
        /// <param name="types">Tipos de items a obtener</param>
        /// <param name="pageinfo">Parámetros de paginación</param>
        /// <param name="repository">Origen de dónde se va a tomar la búsqueda y cuenta</param>
        /// <returns>Listado de items</returns>
        [ExceptionCallHandler(PolicyType.QUAMELIOPolicy)]
        public List<ItemInfo> SearchbyCompany(string text, int? companyId, int[] projectIds = null, RenlazaType[] types = null, PageInfo pageinfo = null, RepositoryType repository = RepositoryType.Opened)
        {
            // There is no customer filter here; only companyId together with projects and types
            // narrows the search.
            List<ItemInfo> lstModules = new List<ItemInfo>();
            switch (repository)
            {
                case RepositoryType.Opened:
                    lstModules = moduleOpenedInfo.List(text, null, projectIds: projectIds, types: types, companyId: companyId, repository: repository, pageinfo: pageinfo).Select(x => (ItemInfo)x).ToList();
                    break;
                case RepositoryType.All:
                    lstModules = moduleAllInfo.List(text, null, projectIds: projectIds, types: types, companyId: companyId, repository: repository, pageinfo: pageinfo).Select(x => (ItemInfo)x).ToList();
                    break;
                case RepositoryType.Closed:
                    lstModules = moduleClosedInfo.List(text, null, projectIds: projectIds, types: types, companyId: companyId, repository: repository, pageinfo: pageinfo).Select(x => (ItemInfo)x).ToList();
                    break;
            }

            return lstModules;
        }

        /// <summary>
        /// Obtiene una lista de items por el texto de búsqueda, pertenecientes a un item de configuración especificado
        /// </summary>
        /// <param name="text">Texto de búsqueda</param>
        /// <param name="ciId">Id del item de configuración</param>
        /// <param name="projectIds">Ids del proyecto</param>
        /// <param name="types">Tipos de items a obtener</param>
        /// <param name="pageinfo">Parámetros de paginación</param>
        /// <param name="repository">Origen de dónde se va a tomar la búsqueda y cuenta</param>
        /// <returns>Listado de items</returns>
        [ExceptionCallHandler(PolicyType.QUAMELIOPolicy)]
        public List<ItemInfo> SearchbyCI(string text, int? ciId, int[] projectIds = null, RenlazaType[] types = null, PageInfo pageinfo = null, RepositoryType repository = RepositoryType.Opened)
        {
            // There is no customer or company filter here; ciId together with projects and types
            // narrows the search.
            List<ItemInfo> lstModules = new List<ItemInfo>();
            switch (repository)
            {
                case RepositoryType.Opened:
                    lstModules = moduleOpenedInfo.List(text, null, projectIds: projectIds, types: types, ciId: ciId, repository: repository, pageinfo: pageinfo).Select(x => (ItemInfo)x).ToList();
                    break;
                case RepositoryType.All:
                    lstModules = moduleAllInfo.List(text, null, projectIds: projectIds, types: types, ciId: ciId, repository: repository, pageinfo: pageinfo).Select(x => (ItemInfo)x).ToList();
                    break;
                case RepositoryType.Closed:
                    lstModules = moduleClosedInfo.List(text, null, projectIds: projectIds, types: types, ciId: ciId, repository: repository, pageinfo: pageinfo).Select(x => (ItemInfo)x).ToList();
                    break;
            }

            return lstModules;
        }

        /// <summary>
        /// Obtiene la cantidad de registros obtenidos como resultado del listado de items por el texto de búsqueda, pertenecientes al usuario logueado actualmente
        /// </summary>
        /// <param name="projectId">Id del proyecto</param>
        /// <param name="type">Tipo de item a obtener, cero para obtener todos</param>
        /// <param name="repository">Origen de dónde se va a tomar el conteo</param>
        /// <returns>Cantidad de registros</returns>
        [ExceptionCallHandler(PolicyType.QUAMELIOPolicy)]
        public int ListCountClient(int? projectId = null, RenlazaType? type = null, RepositoryType repository = RepositoryType.Opened)
        {
            // Count takes no paging info, so it reports all matches and not the size of one page
            // returned by the list methods. It stays 0 for any repository value the switch does
            // not handle.
            int count = 0;
            int? clientId = Generic.GetCurrentUser();
            switch (repository)
            {
                case RepositoryType.Opened:
                    // Counting is requested at AccessLevel.View in every branch.
                    count = moduleOpenedInfo.Count(null, null, projectId, type, clientId, level: AccessLevel.View);
                    break;
                case RepositoryType.All:
                    count = moduleAllInfo.Count(null, null, projectId, type, clientId, level: AccessLevel.View);
                    break;
                case RepositoryType.Closed:
                    count = moduleClosedInfo.Count(null, null, projectId, type, clientId, level: AccessLevel.View);
                    break;
            }

            return count;
        }

        /// <summary>
        /// Obtiene la cantidad de registros obtenidos como resultado del listado de items por el texto de búsqueda, pertenecientes al usuario logueado actualmente
        /// </summary>
        /// <param name="lstItem">Condiciones de búsqueda</param>
        /// <param name="projectId">Id del proyecto</param>
        /// <param name="type">Tipo de item a obtener, cero para obtener todos</param>
        /// <param name="repository">Origen de dónde se va a tomar el conteo</param>
        /// <returns>Cantidad de registros</returns>
        [ExceptionCallHandler(PolicyType.QUAMELIOPolicy)]
        public int ListCountClient(List<SearchCondition> lstItem, int? projectId = null, RenlazaType? type = null, RepositoryType repository = RepositoryType.Opened)
        {
            int count = 0;
            int? clientId = Generic.GetCurrentUser();
            // This must build the filter the same way as SearchbyClient with conditions, so that
            // the count agrees with the listed results.
            string filterQuery = SearchCondition.GetFilterQueryList(lstItem);
            switch (repository)
            {
                case RepositoryType.Opened:
                    count = moduleOpenedInfo.Count(null, filterQuery, projectId, type, clientId, level: AccessLevel.View);
                    break;
                case RepositoryType.All:
                    count = moduleAllInfo.Count(null, filterQuery, projectId, type, clientId, level: AccessLevel.View);
                    break;
                case RepositoryType.Closed:
                    count = moduleClosedInfo.Count(null, filterQuery, projectId, type, clientId, level: AccessLevel.View);
                    break;
            }

            return count;
        }

        /// <summary>
        /// Obtiene la cantidad de registros obtenidos como resultado del listado de items por el texto de búsqueda, pertenecientes al usuario logueado actualmente
        /// </summary>
        /// <param name="text">Texto de búsqueda</param>
        /// <param name="projectId">Id del proyecto</param>
        /// <param name="type">Tipo de item a obtener, cero para obtener todos</param>
        /// <param name="repository">Origen de dónde se va a tomar el conteo</param>
        /// <returns>Cantidad de registros</returns>
        [ExceptionCallHandler(PolicyType.QUAMELIOPolicy)]
        public int ListCountClient(string text, int? projectId = null, RenlazaType? type = null, RepositoryType repository = RepositoryType.Opened)
        {
            int count = 0;
            // The customer is always the signed-in user, matching the text-search list overloads.
            int? clientId = Generic.GetCurrentUser();
            switch (repository)
            {
                case RepositoryType.Opened:
                    // This passes text with no filter, mirroring SearchbyClient(string, int?, ...)
                    // so that the count matches that list.
                    count = moduleOpenedInfo.Count(text, null, projectId, type, clientId, level: AccessLevel.View);
                    break;
                case RepositoryType.All:
                    count = moduleAllInfo.Count(text, null, projectId, type, clientId, level: AccessLevel.View);
                    break;
                case RepositoryType.Closed:
                    count = moduleClosedInfo.Count(text, null, projectId, type, clientId, level: AccessLevel.View);
                    break;
            }

            return count;
        }

        #endregion
    }
}
