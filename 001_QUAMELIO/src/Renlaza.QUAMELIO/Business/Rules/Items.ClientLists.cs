using Renlaza.QUAMELIO.Entities;
using Renlaza.QUAMELIO.Interfaces;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Exceptions;
using Renlaza.ASMS.Interfaces;
using Renlaza.Common.Exceptions;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Renlaza.QUAMELIO.Business.Rules
{
    public partial class Items : IItems, IEvaluable, IApprovable, IRelationable, IHistoriable
    {
        #region lista por cliente
        /// <summary>
        /// Lista todas las solicitudes del repositorio enviado como parámetro
        /// </summary>
        /// <param name="projectId">Id del proyecto</param>
        /// <param name="type">Tipo (Solicitud Incidente PQR)</param> 
        /// <param name="pageinfo">Propiedades para la paginación</param>
        /// <param name="repository">Repositorio</param>
        /// <returns>Lista de elementos encontrados</returns>
        [ExceptionCallHandler(PolicyType.ServiceExceptionPolicy)]
        public List<ItemInfo> ListbyClient(int? projectId, RenlazaType? type = null, PageInfo pageinfo = null, RepositoryType repository = RepositoryType.Opened)
        {
            // The result stays empty when repository is not Opened, All or Closed, because the
            // switch has no default. Callers then get an empty list, not an exception.
            List<ItemInfo> lstResult = new List<ItemInfo>();
            // The customer filter is always the signed-in user in this overload. A caller cannot
            // pass another client's id here; the overload with clientId is the one that accepts an
            // explicit id.
            int? user = Generic.GetCurrentUser();
            switch (repository)
            {
                case RepositoryType.Opened:
                    // Each element is cast to ItemInfo, and ToList forces the enumeration before
                    // the method returns.
                    lstResult = moduleOpenedInfo.List(text: null, filter: null, projectId: projectId, type: type, customerId: user, repository: repository, pageinfo: pageinfo).Select(x => (ItemInfo)x).ToList();
                    break;
                case RepositoryType.All:
                    lstResult = moduleAllInfo.List(text: null, filter: null, projectId: projectId, type: type, customerId: user, repository: repository, pageinfo: pageinfo).Select(x => (ItemInfo)x).ToList();
                    break;
                case RepositoryType.Closed:
                    lstResult = moduleClosedInfo.List(text: null, filter: null, projectId: projectId, type: type, customerId: user, repository: repository, pageinfo: pageinfo).Select(x => (ItemInfo)x).ToList();
                    break;
            }
            return lstResult;
        }

        /// <summary>
        /// Lista todas las solicitudes del reporsitorio enviado como parámetro por cliente para portal cautivo
        /// </summary>
        /// <param name="projectIds">Valor del filtro del listado (filtro de proyecto)</param>
        /// <param name="types">Tipo (Solicitud Incidente PQR)</param> 
        /// <param name="pageinfo">Propiedades para la paginación</param>
        /// <param name="repository">Repositorio</param>
        /// <returns>Lista de elementos encontrados</returns>
        [ExceptionCallHandler(PolicyType.ServiceExceptionPolicy)]
        public List<ItemInfo> ListbyClient(int[] projectIds = null, RenlazaType[] types = null, PageInfo pageinfo = null, RepositoryType repository = RepositoryType.Opened)
        {
            List<ItemInfo> lstResult = new List<ItemInfo>();
            // The scope is the signed-in user, as in the single-project overload. Null projectIds
            // or types are passed through unchanged, and List decides what they mean.
            int? user = Generic.GetCurrentUser();
            switch (repository)
            {
                case RepositoryType.Opened:
                    lstResult = moduleOpenedInfo.List(text: null, filter: null, projectIds: projectIds, types: types, customerId: user, repository: repository, pageinfo: pageinfo).Select(x => (ItemInfo)x).ToList();
                    break;
                case RepositoryType.All:
                    lstResult = moduleAllInfo.List(text: null, filter: null, projectIds: projectIds, types: types, customerId: user, repository: repository, pageinfo: pageinfo).Select(x => (ItemInfo)x).ToList();
                    break;
                case RepositoryType.Closed:
                    lstResult = moduleClosedInfo.List(text: null, filter: null, projectIds: projectIds, types: types, customerId: user, repository: repository, pageinfo: pageinfo).Select(x => (ItemInfo)x).ToList();
                    break;
            }
            return lstResult;
        }

        /// <summary>
        /// Lista todas las solicitudes del repositorio enviado como parámetro
        /// </summary>
        /// <param name="clientId">id del usuario cliente o nulo si es de otro tipo (Ej: rol)</param>
        /// <param name="projectIds">Valor del filtro del listado (filtro de proyecto)</param>
        /// <param name="types">Tipo (Solicitud Incidente PQR)</param> 
        /// <param name="pageinfo">Propiedades para la paginación</param>
        /// <param name="repository">Repositorio</param>
        /// <returns>Lista de elementos encontrados</returns>
        [ExceptionCallHandler(PolicyType.ServiceExceptionPolicy)]
        public List<ItemInfo> ListbyClient(int? clientId, int[] projectIds = null, RenlazaType[] types = null, PageInfo pageinfo = null, RepositoryType repository = RepositoryType.Opened)
        {
            // Unlike the two overloads above, the customer scope comes from the caller and not
            // from Generic.GetCurrentUser. A null clientId is forwarded unchanged. The leading
            // int? is a client id here but a project id in the first overload, so positional
            // callers must pick the right one.
            List<ItemInfo> lstResult = new List<ItemInfo>();
            switch (repository)
            {
                case RepositoryType.Opened:
                    lstResult = moduleOpenedInfo.List(text: null, filter: null, projectIds: projectIds, types: types, customerId: clientId, repository: repository, pageinfo: pageinfo).Select(x => (ItemInfo)x).ToList();
                    break;
                case RepositoryType.All:
                    lstResult = moduleAllInfo.List(text: null, filter: null, projectIds: projectIds, types: types, customerId: clientId, repository: repository, pageinfo: pageinfo).Select(x => (ItemInfo)x).ToList();
                    break;
                case RepositoryType.Closed:
                    lstResult = moduleClosedInfo.List(text: null, filter: null, projectIds: projectIds, types: types, customerId: clientId, repository: repository, pageinfo: pageinfo).Select(x => (ItemInfo)x).ToList();
                    break;
            }
            return lstResult;
        }

        /// <summary>
        /// Basic variant: it reads from moduleOpened and moduleDWLast rather than the Info modules,
        /// and it takes a single project and type instead of arrays. All and Closed both query
        /// moduleDWLast, so only the repository argument passed along tells those two cases apart.
        /// </summary>
        [ExceptionCallHandler(PolicyType.ServiceExceptionPolicy)]
        public List<ItemInfo> ListbyClientBasic(int? clientId, int? projectId, RenlazaType? type = null, PageInfo pageinfo = null, RepositoryType repository = RepositoryType.Opened)
        {
            // Any repository value other than the three handled ones returns an empty list.
            List<ItemInfo> lstResult = new List<ItemInfo>();
            switch (repository)
            {
                case RepositoryType.Opened:
                    lstResult = moduleOpened.List(text: null, filter: null, projectId: projectId, type: type, customerId: clientId, repository: repository, pageinfo: pageinfo).Select(x => (ItemInfo)x).ToList();
                    break;
                case RepositoryType.All:
                    lstResult = moduleDWLast.List(text: null, filter: null, projectId: projectId, type: type, customerId: clientId, repository: repository, pageinfo: pageinfo).Select(x => (ItemInfo)x).ToList();
                    break;
                case RepositoryType.Closed:
                    lstResult = moduleDWLast.List(text: null, filter: null, projectId: projectId, type: type, customerId: clientId, repository: repository, pageinfo: pageinfo).Select(x => (ItemInfo)x).ToList();
                    break;
            }
            return lstResult;
        }

        /// <summary>
        /// Exporta la lista de todas las solicitudes del repositorio en un xml
        /// </summary>
        /// <param name="output">Stream donde se exporta la lista</param>
        /// <param name="clientId">Id del cliente o nulo si es de otro tipo (Ej.: rol)</param>
        /// <param name="projectId">Id del proyecto</param>
        /// <param name="type">Tipo (Solicitud Incidente PQR)</param> 
        /// <param name="pageinfo">Propiedades para la paginación</param>
        /// <param name="repository">Repositorio</param>
        [ExceptionCallHandler(PolicyType.ServiceExceptionPolicy)]
        public void ListbyClientExport(Stream output, int? clientId, int? projectId, RenlazaType? type = null, PageInfo pageinfo = null, RepositoryType repository = RepositoryType.Opened)
        {
            // There is no repository switch here. Choosing the source is left to ExportBase, which
            // receives repository and pageinfo unchanged.
            ExportBase(output, text: null, filter: null, projectId: projectId, type: type, customerId: clientId, repository: repository, pageinfo: pageinfo);
        }
        #endregion

        #region lista por empresa
        /// <summary>
        /// Lista todas las solicitudes del reporsitorio enviado como parámetro
        /// </summary>
        /// <param name="companyId">id de la compañía o nulo</param>
        /// <param name="projectIds">Valor del filtro del listado (filtro de proyecto)</param>
        /// <param name="types">Tipo (Solicitud Incidente PQR)</param> 
        /// <param name="pageinfo">Propiedades para la paginación</param>
        /// <param name="repository">Repositorio</param>
        /// <returns>Lista de elementos encontrados</returns>
        [ExceptionCallHandler(PolicyType.ServiceExceptionPolicy)]
        public List<ItemInfo> ListbyCompany(int? companyId, int[] projectIds = null, RenlazaType[] types = null, PageInfo pageinfo = null, RepositoryType repository = RepositoryType.Opened)
        {
            // This is company scope only. No customerId is passed, so the signed-in user does not
            // restrict this list.
            List<ItemInfo> lstResult = new List<ItemInfo>();
            switch (repository)
            {
                case RepositoryType.Opened:
                    lstResult = moduleOpenedInfo.List(text: null, filter: null, companyId: companyId, projectIds: projectIds, types: types, repository: repository, pageinfo: pageinfo).Select(x => (ItemInfo)x).ToList();
                    break;
                case RepositoryType.All:
                    lstResult = moduleAllInfo.List(text: null, filter: null, companyId: companyId, projectIds: projectIds, types: types, repository: repository, pageinfo: pageinfo).Select(x => (ItemInfo)x).ToList();
                    break;
                case RepositoryType.Closed:
                    lstResult = moduleClosedInfo.List(text: null, filter: null, companyId: companyId, projectIds: projectIds, types: types, repository: repository, pageinfo: pageinfo).Select(x => (ItemInfo)x).ToList();
                    break;
            }
            return lstResult;
        }

        /// <summary>
        /// This uses the same source split as ListbyClientBasic. Opened goes to moduleOpened, while
        /// All and Closed both go to moduleDWLast and are told apart only by the repository
        /// argument.
        /// </summary>
        [ExceptionCallHandler(PolicyType.ServiceExceptionPolicy)]
        public List<ItemInfo> ListbyCompanyBasic(int? companyId, int? projectId, RenlazaType? type = null, PageInfo pageinfo = null, RepositoryType repository = RepositoryType.Opened)
        {
            List<ItemInfo> lstResult = new List<ItemInfo>();
            switch (repository)
            {
                case RepositoryType.Opened:
                    lstResult = moduleOpened.List(text: null, filter: null, projectId: projectId, type: type, companyId: companyId, repository: repository, pageinfo: pageinfo).Select(x => (ItemInfo)x).ToList();
                    break;
                case RepositoryType.All:
                    lstResult = moduleDWLast.List(text: null, filter: null, projectId: projectId, type: type, companyId: companyId, repository: repository, pageinfo: pageinfo).Select(x => (ItemInfo)x).ToList();
                    break;
                case RepositoryType.Closed:
                    lstResult = moduleDWLast.List(text: null, filter: null, projectId: projectId, type: type, companyId: companyId, repository: repository, pageinfo: pageinfo).Select(x => (ItemInfo)x).ToList();
                    break;
            }
            return lstResult;
        }

        /// <summary>
        /// Exporta la lista de todas las solicitudes del repositorio en un xml
        /// </summary>
        /// <param name="output">Stream donde se exporta la lista</param>
        /// <param name="companyId">Id de la compañía</param>
        /// <param name="projectId">Id del proyecto</param>
        /// <param name="type">Tipo (Solicitud Incidente PQR)</param> 
        /// <param name="pageinfo">Propiedades para la paginación</param>
        /// <param name="repository">Repositorio</param>
        [ExceptionCallHandler(PolicyType.ServiceExceptionPolicy)]
        public void ListbyCompanyExport(Stream output, int? companyId, int? projectId, RenlazaType? type = null, PageInfo pageinfo = null, RepositoryType repository = RepositoryType.Opened)
        {
            // The scope is passed as companyId instead of customerId; the other arguments match
            // ListbyClientExport.
            ExportBase(output, text: null, filter: null, projectId: projectId, type: type, companyId: companyId, repository: repository, pageinfo: pageinfo);
        }
        #endregion

        #region Lista items by ci
        /// <summary>
        /// Lista todas las solicitudes del reporsitorio enviado como parámetro por elemento de configuración
        /// </summary>
        /// <param name="ciId">Id del elemento de configuración o nulo</param>
        /// <param name="projectIds">Valor del filtro del listado (filtro de proyecto)</param>
        /// <param name="types">Tipo (Solicitud Incidente PQR)</param> 
        /// <param name="pageinfo">Propiedades para la paginación</param>
        /// <param name="repository">Repositorio</param>
        /// <returns>Lista de elementos encontrados</returns>
        [ExceptionCallHandler(PolicyType.ServiceExceptionPolicy)]
        public List<ItemInfo> ListbyCI(int? ciId, int[] projectIds = null, RenlazaType[] types = null, PageInfo pageinfo = null, RepositoryType repository = RepositoryType.Opened)
        {
            // This is configuration item scope. Neither a customer nor a company id is passed, so
            // the only restrictions are ciId, projects and types.
            List<ItemInfo> lstResult = new List<ItemInfo>();
            switch (repository)
            {
                case RepositoryType.Opened:
                    lstResult = moduleOpenedInfo.List(text: null, filter: null, projectIds: projectIds, types: types, ciId: ciId, repository: repository, pageinfo: pageinfo).Select(x => (ItemInfo)x).ToList();
                    break;
                case RepositoryType.All:
                    lstResult = moduleAllInfo.List(text: null, filter: null, projectIds: projectIds, types: types, ciId: ciId, repository: repository, pageinfo: pageinfo).Select(x => (ItemInfo)x).ToList();
                    break;
                case RepositoryType.Closed:
                    lstResult = moduleClosedInfo.List(text: null, filter: null, projectIds: projectIds, types: types, ciId: ciId, repository: repository, pageinfo: pageinfo).Select(x => (ItemInfo)x).ToList();
                    break;
            }
            return lstResult;
        }

        /// <summary>
        /// This uses the same source split as the other Basic methods. Opened goes to moduleOpened,
        /// while All and Closed share moduleDWLast and differ only in the repository value
        /// forwarded.
        /// </summary>
        [ExceptionCallHandler(PolicyType.ServiceExceptionPolicy)]
        public List<ItemInfo> ListbyCIBasic(int? ciId, int? projectId, RenlazaType? type = null, PageInfo pageinfo = null, RepositoryType repository = RepositoryType.Opened)
        {
            List<ItemInfo> lstResult = new List<ItemInfo>();
            switch (repository)
            {
                case RepositoryType.Opened:
                    lstResult = moduleOpened.List(text: null, filter: null, projectId: projectId, type: type, ciId: ciId, repository: repository, pageinfo: pageinfo).Select(x => (ItemInfo)x).ToList();
                    break;
                case RepositoryType.All:
                    lstResult = moduleDWLast.List(text: null, filter: null, projectId: projectId, type: type, ciId: ciId, repository: repository, pageinfo: pageinfo).Select(x => (ItemInfo)x).ToList();
                    break;
                case RepositoryType.Closed:
                    lstResult = moduleDWLast.List(text: null, filter: null, projectId: projectId, type: type, ciId: ciId, repository: repository, pageinfo: pageinfo).Select(x => (ItemInfo)x).ToList();
                    break;
            }
            return lstResult;
        }

        /// <summary>
        /// Exporta la lista de todas las solicitudes del repositorio en un xml
        /// </summary>
        /// <param name="output">Stream donde se exporta la lista</param>
        /// <param name="ciId">Id del elemento de configuración</param>
        /// <param name="projectId">Id del proyecto</param>
        /// <param name="type">Tipo (Solicitud Incidente PQR)</param> 
        /// <param name="pageinfo">Propiedades para la paginación</param>
        /// <param name="repository">Repositorio</param>
        [ExceptionCallHandler(PolicyType.ServiceExceptionPolicy)]
        public void ListbyCIExport(Stream output, int? ciId, int? projectId, RenlazaType? type = null, PageInfo pageinfo = null, RepositoryType repository = RepositoryType.Opened)
        {
            // ciId takes the place of the customer or company filter; everything else is forwarded
            // to ExportBase unchanged.
            ExportBase(output, text: null, filter: null, projectId: projectId, type: type, ciId: ciId, repository: repository, pageinfo: pageinfo);
        }
        #endregion
    }
}
