using System.Collections.Generic;
using System.Linq;
using Renlaza.QUAMELIO.Data.Access;
using Renlaza.QUAMELIO.Entities;
using Renlaza.QUAMELIO.Interfaces;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Exceptions;
using Renlaza.ASMS.Interfaces;
using Renlaza.ASMS.Data.Access;

namespace Renlaza.QUAMELIO.Business.Rules
{
    /// <summary>
    /// Clase para operaciones del servicio de elementos de configuración.
    /// </summary>
    public partial class Items : IItems, IEvaluable, IApprovable, IRelationable, IHistoriable
    {
        #region Métodos de Consulta

        /// <summary>
        /// Lista todos los items asociados a una clase padre
        /// </summary>
        /// <param name="parentId">Identificador</param>
        /// <param name="repository">Repositorio de consulta</param>
        /// <param name="type">Tipo de registro</param>
        ///  <returns>Lista de itemsInfo</returns>
        public List<ItemInfo> ListbyParent(int parentId, RenlazaType[] type = null,
                                           RepositoryType repository = RepositoryType.Available)
        {
            //définicion de la lista a retornar 
            List<ItemInfo> lista = new List<ItemInfo>();

            // A repository value outside these three cases matches no branch, so the method
            // returns the empty list created above and never null.
            switch (repository)
            {

                case RepositoryType.Available:
                    // A null type, the default, is passed to the module unchanged. Each row is
                    // cast to ItemInfo so open and closed rows can share one list.
                    lista = this.moduleOpened.ListbyParentAllTypes(parentId, type).Select(x => (ItemInfo)x).ToList();

                    break;
                case RepositoryType.Unified:
                    lista = this.moduleOpened.ListbyParentAllTypes(parentId, type).Select(x => (ItemInfo)x).ToList();
                    // Unified appends closed results after the open ones without removing
                    // duplicates. Open records always come first, and an item found in both
                    // repositories is listed twice.
                    lista.AddRange(this.moduleDWLast.ListbyClosedParentAllTypes(parentId, type).Select(x => (ItemInfo)x).ToList());
                    break;
                case RepositoryType.Historic:
                    // Historic reads only the closed repository. No open rows are included.
                    lista = this.moduleDWLast.ListbyClosedParentAllTypes(parentId, type).Select(x => (ItemInfo)x).ToList();
                    break;
            }
            //retorno la lista 
            return lista;
        }

        /// <summary>
        /// Lista todos los items asociados a un parent 
        /// </summary>
        /// <param name="id">Identificador</param>
        /// <param name="relationTypeId"></param>
        /// <returns>Lista de Items</returns>
        [ExceptionCallHandlerAttribute(Common.Exceptions.PolicyType.ServiceContract)]
        public List<ItemOpened> ListbyParentRules(int id, int relationTypeId)
        {
            // Reads only the open repository. The module's ItemOpened list is returned as is, with
            // no conversion to ItemInfo and no historic lookup.
            return moduleOpened.ListbyParentRules(id, relationTypeId);
        }

        /// <summary>
        /// Lista todos los items asociados a una clase hija
        /// </summary>
        /// <param name="id">Identificador</param>
        /// <param name="relationTypeId"></param>
        /// <param name="repository">Repositorio de consulta</param>
        /// <returns>Lista de itemsInfo</returns>
        [ExceptionCallHandlerAttribute(Common.Exceptions.PolicyType.ServiceContract)]
        public List<ItemInfo> ListbyChild(int id, int relationTypeId, RepositoryType repository = RepositoryType.Available)
        {
            //definición de la lista a retornar
            List<ItemInfo> lista = new List<ItemInfo>();

            // This uses the same three-way selection as ListbyParent. Any other repository value
            // returns the empty list.
            switch (repository)
            {

                case RepositoryType.Available:
                    lista = this.moduleOpened.ListbyChild(id, relationTypeId).Select(x => (ItemInfo)x).ToList();

                    break;
                case RepositoryType.Unified:
                    lista = this.moduleOpened.ListbyChild(id, relationTypeId).Select(x => (ItemInfo)x).ToList();
                    // Closed rows go after open ones with no de-duplication, so callers that rely
                    // on order see open items first.
                    lista.AddRange(this.moduleDWLast.ListbyClosedChild(id, relationTypeId).Select(x => (ItemInfo)x).ToList());
                    break;
                case RepositoryType.Historic:
                    lista = this.moduleDWLast.ListbyClosedChild(id, relationTypeId).Select(x => (ItemInfo)x).ToList();
                    break;
            }
            //retorno la lista 
            return lista;
        }

        /// <summary>
        /// Lista todos los items asociados a una clase Hija
        /// </summary>
        /// <param name="id">Identificador</param>
        /// <param name="repository">Repositorio de consulta</param>
        /// <param name="type">Tipo del registro</param>
        /// <returns>Lista de itemsInfo</returns>
        public List<ItemInfo> ListbyChild(int id, RenlazaType type, RepositoryType repository = RepositoryType.Available)
        {
            //definición de la lista a retornar
            List<ItemInfo> lista = new List<ItemInfo>();

            // This overload filters by a single RenlazaType instead of a relation type id. The
            // selection and empty-list rule are the same as above.
            switch (repository)
            {

                case RepositoryType.Available:
                    lista = this.moduleOpened.ListbyChild(id, type).Select(x => (ItemInfo)x).ToList();

                    break;
                case RepositoryType.Unified:
                    lista = this.moduleOpened.ListbyChild(id, type).Select(x => (ItemInfo)x).ToList();
                    // Open results come first, then closed ones are appended. Duplicates across
                    // the two repositories are kept.
                    lista.AddRange(this.moduleDWLast.ListbyClosedChild(id, type).Select(x => (ItemInfo)x).ToList());
                    break;
                case RepositoryType.Historic:
                    lista = this.moduleDWLast.ListbyClosedChild(id, type).Select(x => (ItemInfo)x).ToList();
                    break;
            }
            //retorno la lista 
            return lista;
        }

        /// <summary>
        /// Lista todos los items asociados a una clase padre
        /// </summary>
        /// <param name="childId">Identificador</param>
        /// <param name="repository">Repositorio de consulta</param>
        /// <param name="type">Tipo de registro</param>
        ///  <returns>Lista de itemsInfo</returns>
        public List<ItemInfo> ListbyChild(int childId, RenlazaType[] type = null, RepositoryType repository = RepositoryType.Available)
        {
            //definición de la lista a retornar
            List<ItemInfo> lista = new List<ItemInfo>();

            // The type array may be null and is passed through unchanged. A repository value
            // outside the three cases returns an empty list.
            switch (repository)
            {

                case RepositoryType.Available:
                    lista = this.moduleOpened.ListbyChildAllTypes(childId, type).Select(x => (ItemInfo)x).ToList();

                    break;
                case RepositoryType.Unified:
                    lista = this.moduleOpened.ListbyChildAllTypes(childId, type).Select(x => (ItemInfo)x).ToList();
                    // Closed matches are appended after the open ones, and rows present in both
                    // repositories are not merged.
                    lista.AddRange(this.moduleDWLast.ListbyClosedChildAllTypes(childId, type).Select(x => (ItemInfo)x).ToList());
                    break;
                case RepositoryType.Historic:
                    lista = this.moduleDWLast.ListbyClosedChildAllTypes(childId, type).Select(x => (ItemInfo)x).ToList();
                    break;
            }
            //retorno la lista 
            return lista;
        }

        /// <summary>
        /// Lista todos los items asociados a un hijo 
        /// </summary>
        /// <param name="id">Identificador</param>
        /// <param name="relationTypeId"></param>
        /// <returns>Lista de Items</returns>
        [ExceptionCallHandlerAttribute(Common.Exceptions.PolicyType.ServiceContract)]
        public List<ItemOpened> ListbyChildRules(int id, int relationTypeId)
        {
            // Reads only the open repository and returns ItemOpened rows without conversion.
            return moduleOpened.ListbyChildRules(id, relationTypeId);
        }

        /// <summary>
        /// Lista items con cis
        /// </summary>
        /// <param name="projectId">capa del proyecto</param>
        /// <param name="pageinfo">Informacion de la paginación</param>
        /// <param name="repository">Repositorio de consulta</param>
        /// <param name="regType">Tipo de registro</param>
        /// <returns>Lista de cis</returns>
        public List<CIItemOpenedInfo> ListwithCIs(int projectId, RenlazaType regType, PageInfo pageinfo = null, RepositoryType repository = RepositoryType.Available)
        {
            List<ItemInfo> listI = new List<ItemInfo>();
            // The item set comes from the open repository for the given project and type. It only
            // serves as the join filter below.
            listI = ListBasic(projectId, regType, null, RepositoryType.Available);
            // Keeps each CI row whose ParentId matches the Id of a listed item and returns only
            // the CI side of the pair. A CI row linked to two listed items appears twice, and a CI
            // with no matching item is dropped.
            return moduleCIOpened.List().Join(listI, objA => objA.ParentId, objB => objB.Id, (objA, objB) => objA).ToList();
        }

        /// <summary>
        /// Lista todos los items asociados a una CI.
        /// </summary>
        /// <param name="cIId">Identificador</param>
        /// <param name="relationTypeId"></param>
        /// <param name="repository">Repositorio de consulta</param>
        /// <returns>Lista de itemsInfo</returns>
        [ExceptionCallHandlerAttribute(Common.Exceptions.PolicyType.ServiceContract)]
        public List<ItemInfo> ListbyCI(int cIId, int relationTypeId, RepositoryType repository = RepositoryType.Available)
        {
            //definición de la lista a retornar
            List<ItemInfo> lista = new List<ItemInfo>();

            // Each case casts its rows to ItemInfo. An unmatched repository value leaves the list
            // empty.
            switch (repository)
            {

                case RepositoryType.Available:
                    //consulta en el repositorio abierto
                    lista = this.moduleOpened.ListbyCI(cIId, relationTypeId).Select(x => (ItemInfo)x).ToList();
                    break;
                case RepositoryType.Unified:
                    lista = this.moduleOpened.ListbyCI(cIId, relationTypeId).Select(x => (ItemInfo)x).ToList();
                    // Unified places open rows before closed rows and keeps any duplicates.
                    lista.AddRange(this.moduleDWLast.ListbyClosedCI(cIId, relationTypeId).Select(x => (ItemInfo)x).ToList());
                    break;
                case RepositoryType.Historic:
                    //consulta en el repositorio histórico 
                    lista = this.moduleDWLast.ListbyClosedCI(cIId, relationTypeId).Select(x => (ItemInfo)x).ToList();
                    break;
            }
            //retorno la lista 
            return lista;
        }

        /// <summary>
        /// Lista todos los items asociados a una clase hija
        /// </summary>
        /// <param name="cIId">Identificador</param>
        /// <param name="repository">Repositorio de consulta</param>
        /// <param name="type">Tipo del registro</param>
        /// <returns>Lista de itemsInfo</returns>
        public List<ItemInfo> ListbyCI(int cIId, RenlazaType type, RepositoryType repository = RepositoryType.Available)
        {
            //definición de la lista a retornar
            List<ItemInfo> lista = new List<ItemInfo>();

            // This overload filters by RenlazaType. Other repository values return the empty list,
            // not null.
            switch (repository)
            {

                case RepositoryType.Available:
                    //para la consulta en el repositorio abierto 
                    lista = moduleOpened.ListbyCI(cIId, type).Select(x => (ItemInfo)x).ToList();

                    break;
                case RepositoryType.Unified:
                    lista = moduleOpened.ListbyCI(cIId, type).Select(x => (ItemInfo)x).ToList();
                    // Closed results are appended after the open ones without de-duplication.
                    lista.AddRange(moduleDWLast.ListbyClosedCI(cIId, type).Select(x => (ItemInfo)x).ToList());
                    break;
                case RepositoryType.Historic:
                    //para la consulta en el repositorio histórico
                    lista = moduleDWLast.ListbyClosedCI(cIId, type).Select(x => (ItemInfo)x).ToList();
                    break;
            }
            //retorno la lista 
            return lista;
        }

        /// <summary>
        /// Lista todos los items asociados a un ci 
        /// </summary>
        /// <param name="cIId">Identificador</param>
        /// <param name="relationTypeId"></param>
        /// <returns>Lista de Items</returns>
        [ExceptionCallHandlerAttribute(Common.Exceptions.PolicyType.ServiceContract)]
        public List<ItemOpened> ListbyCIRules(int cIId, int relationTypeId)
        {
            // Reads only the open repository. The result keeps the ItemOpened type.
            return moduleOpened.ListbyCIRules(cIId, relationTypeId);
        }

        /// <summary>
        /// Lista los items asociados a un CI evento 
        /// </summary>
        /// <param name="eventId">Identificador</param>
        /// <param name="repository">Repositorio de consulta</param>
        /// <param name="relationTypeId"></param>
        /// <returns>Lista de ItemsInfo</returns>
        [ExceptionCallHandlerAttribute(Common.Exceptions.PolicyType.ServiceContract)]
        public List<ItemInfo> ListbyEvent(int eventId, int relationTypeId, RepositoryType repository = RepositoryType.Available)
        {
            //definición de la lista a retornar
            List<ItemInfo> lista = new List<ItemInfo>();

            // The three-way selection is the same as the other list methods. Any other repository
            // value returns an empty list.
            switch (repository)
            {

                case RepositoryType.Available:
                    lista = this.moduleOpened.ListbyEvent(eventId, relationTypeId).Select(x => (ItemInfo)x).ToList();

                    break;
                case RepositoryType.Unified:
                    lista = this.moduleOpened.ListbyEvent(eventId, relationTypeId).Select(x => (ItemInfo)x).ToList();
                    // Open rows come first and closed rows follow, with duplicates kept.
                    lista.AddRange(this.moduleDWLast.ListbyClosedEvent(eventId, relationTypeId).Select(x => (ItemInfo)x).ToList());
                    break;
                case RepositoryType.Historic:
                    lista = this.moduleDWLast.ListbyClosedEvent(eventId, relationTypeId).Select(x => (ItemInfo)x).ToList();
                    break;
            }
            //retorno la lista 
            return lista;
        }

        /// <summary>
        /// Lista los items asociados a un evento ci
        /// </summary>
        /// <param name="eventId">Identificador</param>
        /// <param name="relationTypeId"></param>
        /// <returns>Lista de Items</returns>
        [ExceptionCallHandlerAttribute(Common.Exceptions.PolicyType.ServiceContract)]
        public List<ItemOpened> ListbyEventRules(int eventId, int relationTypeId)
        {
            // Reads only the open repository and returns ItemOpened rows without conversion.
            return moduleOpened.ListbyEventRules(eventId, relationTypeId);
        }

        /// <summary>
        /// Busca los items 
        /// </summary>
        /// <param name="filter">filtro de busqueda</param>
        /// <param name="projectId">identificador del proyecto </param>
        /// <param name="articleId">Identificador</param>
        /// <param name="relationId">Identificador de la relación</param>
        /// <param name="targetType">Tipo del item</param>
        /// <returns>Lista de ItemsInfo</returns>
        [ExceptionCallHandlerAttribute(Common.Exceptions.PolicyType.ServiceContract)]
        public List<ItemInfo> SearchnoArticle(string filter, int projectId, int articleId, int relationId, RenlazaType targetType)
        {
            // Searches only the open repository. Every match is cast to ItemInfo.
            return moduleOpened.SearchnoArticle(filter, projectId, articleId, relationId, targetType).Select(x => (ItemInfo)x).ToList();
        }

        /// <summary>
        /// Busca los items 
        /// </summary>
        /// <param name="filter">filtro de busqueda</param>
        /// <param name="projectId">identificador del proyecto </param>
        /// <param name="ciId">Identificador del ci</param>
        /// <param name="relationId">Identificador de la relación</param>
        /// <param name="targetType">Tipo del item</param>
        /// <returns>Lista de ItemsInfo</returns>
        [ExceptionCallHandlerAttribute(Common.Exceptions.PolicyType.ServiceContract)]
        public List<ItemInfo> SearchnoCI(string filter, int projectId, int ciId, int relationId, RenlazaType targetType)
        {
            // Searches only the open repository. Matches are cast to ItemInfo.
            return moduleOpened.SearchnoCI(filter, projectId, ciId, relationId, targetType).Select(x => (ItemInfo)x).ToList();
        }

        /// <summary>
        /// Busca los items 
        /// </summary>
        /// <param name="filter">filtro de busqueda</param>
        /// <param name="projectId">identificador del proyecto </param>
        /// <param name="eventId">Identificador del ci evento</param>
        /// <param name="relationId">Identificador de la relación</param>
        /// <param name="targetType">Tipo del item</param>
        /// <returns>Lista de ItemsInfo</returns>
        [ExceptionCallHandlerAttribute(Common.Exceptions.PolicyType.ServiceContract)]
        public List<ItemInfo> SearchnoEvent(string filter, int projectId, int eventId, int relationId, RenlazaType targetType)
        {
            // Searches only the open repository. Matches are cast to ItemInfo.
            return moduleOpened.SearchnoEvent(filter, projectId, eventId, relationId, targetType).Select(x => (ItemInfo)x).ToList();
        }

        /// <summary>
        /// Busca los items 
        /// </summary>
        /// <param name="filter">filtro de busqueda</param>
        /// <param name="projectId">identificador del proyecto </param>
        /// <param name="itemId">Identificador del item</param>
        /// <param name="relationId">Identificador de la relación</param>
        /// <param name="targetType">Tipo del item</param>
        /// <returns>Lista de ItemsInfo</returns>
        [ExceptionCallHandlerAttribute(Common.Exceptions.PolicyType.ServiceContract)]
        public List<ItemInfo> SearchnoChild(string filter, int projectId, int itemId, int relationId, RenlazaType targetType)
        {
            // Searches only the open repository. Matches are cast to ItemInfo.
            return moduleOpened.SearchnoChild(filter, projectId, itemId, relationId, targetType).Select(x => (ItemInfo)x).ToList();
        }
        #endregion
    }
}
