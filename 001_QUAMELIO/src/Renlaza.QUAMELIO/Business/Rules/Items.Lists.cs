using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Renlaza.QUAMELIO.Data.Access;
using Renlaza.QUAMELIO.Entities;
using Renlaza.QUAMELIO.Interfaces;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Exceptions;
using Renlaza.ASMS.Interfaces;

namespace Renlaza.QUAMELIO.Business.Rules
{
    /// <summary>
    /// Gestiona las operaciones de la entidad que contiene la informaci칩n de la entidad del Gestor de Objetos
    /// </summary>
    public partial class Items : IItems
    {
        #region Methods

        /// <summary>
        /// Se encarga de contar los registros que se encuentran con el texto y/o condici칩n
        /// </summary>
        /// <param name="lstItem">Condici칩n para el total</param>
        /// <param name="projectId">Filtro por el identificador de proyecto</param>
        /// <param name="type">Filtro por el tipo de elemento</param>
        [ExceptionCallHandler]
        public int CountSearch(List<SearchCondition> lstItem, int? projectId = null, RenlazaType? type = null, RepositoryType repository = RepositoryType.Opened)
        {
            // Stays 0 when the repository is none of the three handled values.
            int total = 0;
            var level = Generic.GetAccessLevel(type);
            // Caps the user's access level at SLAList; lower levels are kept as they are.
            if (level >= AccessLevel.SLAList)
                level = AccessLevel.SLAList;
            var currentUser = Generic.GetCurrentUser();
            // The conditions become one text expression, passed as the text argument and not as
            // filter.
            var filterQuery = SearchCondition.GetFilterQueryList(lstItem);
            switch (repository)
            {
                case RepositoryType.Opened:
                    total = this.moduleOpenedInfo.Count(filter: null, text: filterQuery, projectId: projectId, type: type, userId: currentUser, level: level);
                    break;
                case RepositoryType.All:
                    total = this.moduleAllInfo.Count(filter: null, text: filterQuery, projectId: projectId, type: type, userId: currentUser, level: level);
                    break;
                case RepositoryType.Closed:
                    total = this.moduleClosedInfo.Count(filter: null, text: filterQuery, projectId: projectId, type: type, userId: currentUser, level: level);
                    break;
            }
            return total;
        }

        /// <summary>
        /// Se encarga de contar los registros que se encuentran con el texto y/o condici칩n
        /// </summary>
        /// <param name="text">Etiqueta para el filtro</param>
        /// <param name="projectId">Filtro por el identificador de proyecto</param>
        /// <param name="type">Filtro por el tipo de elemento</param>
        [ExceptionCallHandler]
        public int CountSearch(string text, int? projectId = null, RenlazaType? type = null, RepositoryType repository = RepositoryType.Opened)
        {
            int total = 0;
            var level = Generic.GetAccessLevel(type);
            if (level >= AccessLevel.SLAList)
                level = AccessLevel.SLAList;
            var currentUser = Generic.GetCurrentUser();

            switch (repository)
            {
                case RepositoryType.Opened:
                    // Here the search text is the first positional argument and the filter stays
                    // null.
                    total = this.moduleOpenedInfo.Count(text, null, projectId: projectId, type: type, userId: currentUser, level: level);
                    break;
                case RepositoryType.All:
                    total = this.moduleAllInfo.Count(text, null, projectId: projectId, type: type, userId: currentUser, level: level);
                    break;
                case RepositoryType.Closed:
                    total = this.moduleClosedInfo.Count(text, null, projectId: projectId, type: type, userId: currentUser, level: level);
                    break;
            }
            return total;
        }

        /// <summary>
        /// Se encarga de contar los registros que se encuentran en la vista seleccionada
        /// </summary>
        /// <param name="viewId">Vista consultada</param>
        /// <param name="projectId">Filtro por el identificador de proyecto</param>
        /// <param name="type">Filtro por el tipo de elemento</param>
        [ExceptionCallHandler]
        public int CountView(int viewId, int? projectId = null, RenlazaType? type = null, RepositoryType repository = RepositoryType.Opened)
        {
            int total = 0;
            // The level is not capped here; GetViewFilter caps it only for the views it handles.
            var level = Generic.GetAccessLevel(type);
            var currentUser = Generic.GetCurrentUser();
            // Null means no model restriction unless the view sets one.
            int? modelId = null;

            // Must run before the switch, because the view can lower the level, set the model and
            // change the repository (My_Closed moves to Closed).
            var whereAapliedFilter = this.GetViewFilter(viewId, ref level, ref modelId, ref repository);

            switch (repository)
            {
                case RepositoryType.Opened:
                    total = this.moduleOpenedInfo.Count(filter: null, text: whereAapliedFilter, projectId: projectId, type: type, userId: currentUser, modelId: modelId, level: level);
                    break;
                case RepositoryType.All:
                    total = this.moduleAllInfo.Count(filter: null, text: whereAapliedFilter, projectId: projectId, type: type, userId: currentUser, modelId: modelId, level: level);
                    break;
                case RepositoryType.Closed:
                    total = this.moduleClosedInfo.Count(filter: null, text: whereAapliedFilter, projectId: projectId, type: type, userId: currentUser, modelId: modelId, level: level);
                    break;
            }
            return total;
        }

        /// <summary>
        /// Calcula la cantidad agurpado por propiedad (Ej. cantidad de tickets con criticidad x por nivel de servicio)
        /// </summary>
        /// <typeparam name="TSelectorType">Tipo de la propiedad sobre la que se agrupa</typeparam>
        /// <param name="keySelector">Propiedad a la que se aplica el contenido (Ej. x => return x.CriticidadId)</param>
        /// <param name="viewId">Filtro de la vista actual</param>
        /// <param name="lstItem">filtro inline adicionalas</param>
        /// <param name="projectIds">Identificadores de proyectos</param>
        /// <param name="types">Tipos de elemento (Ej tarea, ticket)</param>
        /// <param name="repository">Tipo de repositorio (Abiertos, Cerrados, Todos)</param>
        public Dictionary<TSelectorType, int> CountGroup<TSelectorType>(Expression<Func<ItemInfo, TSelectorType>> keySelector, int viewId, List<SearchCondition> lstItem, int[] projectIds = null, RenlazaType[] types = null, RepositoryType repository = RepositoryType.Opened)
        {
            // The selector is rewritten for ItemDWLastInfo because the counting reads the last
            // warehouse snapshot, which serves every repository.
            var keyCast = keySelector.Cast<ItemInfo, TSelectorType, ItemDWLastInfo>(new ItemDWLastInfo());
            int? modelId = null;
            // Starts at SLAList rather than the user's level for a type; GetViewFilter may only
            // lower it.
            AccessLevel level = AccessLevel.SLAList;
            var currentUser = Generic.GetCurrentUser();

            var whereAapliedFilter = this.GetViewFilter(viewId, ref level, ref modelId, ref repository);
            var filterQuery = SearchCondition.GetFilterQueryList(lstItem);
            // A view filter "A" and an inline filter "B" combine as "A && B"; with no view filter
            // only "B" is used.
            if (!string.IsNullOrWhiteSpace(filterQuery))
                whereAapliedFilter = string.IsNullOrWhiteSpace(whereAapliedFilter) ? filterQuery : $"{whereAapliedFilter} && {filterQuery}";

            // text is null, so the whole condition goes through filter here.
            return this.moduleDWLast.CountGroup(keyCast, text: null, filter: whereAapliedFilter, projectIds: projectIds, types: types, userId: currentUser, modelId: modelId, level: level, repository: repository);
        }

        /// <summary>
        /// Calcula la cantidad agurpado por propiedad (Ej. cantidad de tickets con criticidad x por nivel de servicio)
        /// </summary>
        /// <typeparam name="TSelectorType">Tipo de la propiedad sobre la que se agrupa</typeparam>
        /// <param name="keySelector">Propiedad a la que se aplica el contenido (Ej. x => return x.CriticidadId)</param>
        /// <param name="filter">Expresión de filtro adicional</param>
        /// <param name="projectIds">Identificadores de proyectos</param>
        /// <param name="types">Tipos de elemento (Ej tarea, ticket)</param>
        /// <param name="repository">Tipo de repositorio (Abiertos, Cerrados, Todos)</param >
        public Dictionary<TSelectorType, int> CountGroup<TSelectorType>(Expression<Func<ItemInfo, TSelectorType>> keySelector, Expression<Func<ItemInfo, bool>> filter, int[] projectIds = null, RenlazaType[] types = null, RepositoryType repository = RepositoryType.Opened)
        {
            var keyCast = keySelector.Cast<ItemInfo, TSelectorType, ItemDWLastInfo>(new ItemDWLastInfo());
            // Both expressions must be rewritten to the same entity the counting reads.
            var filterCast = filter.Cast<ItemInfo, bool, ItemDWLastInfo>(new ItemDWLastInfo());

            // There is no view here, so there is no model restriction and the level stays at
            // SLAList.
            AccessLevel level = AccessLevel.SLAList;
            var currentUser = Generic.GetCurrentUser();

            return this.moduleDWLast.CountGroup(keyCast, filterCast, projectIds: projectIds, types: types, userId: currentUser, level: level, repository: repository);
        }

        /// <summary>
        /// Calcula la cantidad de tickets en cada estado del tablero para un proyecto, carpeta o aplicativo
        /// </summary>
        /// <param name="viewId">Filtro de la vista actual</param>
        /// <param name="grouping">Objeto que contiene los datos para sqlBilder por grupo</param>
        /// <param name="board">Tipo de tablero. Specialist o Estado (Board.Specialist, Board.State)</param>
        /// <param name="keySelector">Variable para agrupar estados o especialistas</param>
        /// <param name="lstItem">filtro inline adicionalas</param>
        /// <param name="projectIds">Identificador del proyecto</param>
        /// <param name="types">Tipos de elementos</param>
        public List<ItemInfo> CountByGroup<TSelectorType>(Expression<Func<ItemInfo, TSelectorType>> keySelector, int viewId, List<SearchCondition> lstItem, GroupingProperty grouping, Board board, int[] projectIds = null, RenlazaType[] types = null, RepositoryType repository = RepositoryType.Opened)
        {
            var keyCast = keySelector.Cast<ItemInfo, TSelectorType, ItemDWLastInfo>(new ItemDWLastInfo());

            // Stays null, and is returned as null, for any board other than Specialist or State.
            List<ItemInfo> list = null;
            AccessLevel level = AccessLevel.SLAList;
            var currentUser = Generic.GetCurrentUser();
            int? modelId = null;

            var whereAapliedFilter = this.GetViewFilter(viewId, ref level, ref modelId, ref repository);

            var filterQuery = SearchCondition.GetFilterQueryList(lstItem);
            if (!string.IsNullOrWhiteSpace(filterQuery))
                whereAapliedFilter = string.IsNullOrWhiteSpace(whereAapliedFilter) ? filterQuery : $"{whereAapliedFilter} && {filterQuery}";

            switch (board)
            {
                case Board.Specialist:
                    list = this.moduleDWLast.CountGroupBySpecialist(keyCast, text: null, filter: whereAapliedFilter, grouping: grouping, projectIds: projectIds, types: types, userId: currentUser, modelId: modelId, level: level, repository: repository);
                    break;
                case Board.State:
                    list = this.moduleDWLast.CountGroupByState(keyCast, text: null, filter: whereAapliedFilter, grouping: grouping, projectIds: projectIds, types: types, userId: currentUser, modelId: modelId, level: level, repository: repository);
                    break;
            }

            return list;
        }

        /// <summary>
        /// Se encarga de obtener el filtro que se necesita para una vista predefinida de la entidad
        /// </summary>
        /// <param name="viewId">'Identificador de la vista a consultar</param>
        /// <param name="level">Referencia del nivel de acceso para la consulta</param>
        /// <param name="modelId">Referencia del identificador del modelo de la vista</param>
        /// <param name="repository">Referencia del tipo del repositorio de acuerdo a la entidad</param>
        private string GetViewFilter(int viewId, ref AccessLevel level, ref int? modelId, ref RepositoryType repository)
        {
            string wherePredefined = null;
            // Positive ids are stored views; zero and below select built-in views in the switch.
            if (viewId > 0)
            {
                if (level >= AccessLevel.SLAList)
                    level = AccessLevel.SLAList;

                var view = this.moduleView.GetObject(viewId);
                // An unknown view id leaves the filter null and modelId unchanged.
                if (view != null)
                {
                    wherePredefined = view.WhereClause;
                    // Only a view with a model overrides the modelId passed in.
                    if (view.ModelId.HasValue)
                        modelId = view.ModelId.Value;
                }
            }
            else
            {
                // Ids not listed keep the level, repository and filter as given.
                switch (viewId)
                {
                    case ViewId.My:
                        // Forced to Basic even if the caller had a higher level.
                        level = AccessLevel.Basic;
                        break;
                    case ViewId.Context:
                        if (level >= AccessLevel.Context) 
                            level = AccessLevel.Context;
                        break;
                    case ViewId.My_Closed:
                        // This view reads closed items whatever repository the caller asked for.
                        repository = RepositoryType.Closed;
                        level = AccessLevel.Basic;
                        break;
                    case -6:
                        if (level >= AccessLevel.SLAList)
                            level = AccessLevel.SLAList;
                        break;
                    case -7:
                        if (level >= AccessLevel.SLAList)
                            level = AccessLevel.SLAList;
                        // The bounds are inclusive: 80 and 99 match, 100 does not.
                        wherePredefined = "((CurrentProgress >= 80) && (CurrentProgress <= 99))";
                        break;
                    case -8:
                        // Caps at Delegator; a lower level is kept.
                        if (level >= AccessLevel.Delegator)
                            level = AccessLevel.Delegator;
                        break;
                }
            }
            return wherePredefined;
        }

        /// <summary>
        /// Se encarga de contar los registros acorde a los filtros, paginado, busqueda y ordenamiento enviados
        /// </summary>
        /// <param name="projectId">Filtro por el identificador de proyecto</param>
        /// <param name="type">Filtro por el tipo de elemento</param>
        /// <retruns> Entero con la cantidad de registros que aplican filtros enviados por parametro </retruns>
        [ExceptionCallHandler]
        public int CountList(int? projectId = null, RenlazaType? type = null, RepositoryType repository = RepositoryType.Opened)
        {
            int total = 0;
            var level = Generic.GetAccessLevel(type);
            if (level >= AccessLevel.SLAList)
                level = AccessLevel.SLAList;
            var currentUser = Generic.GetCurrentUser();
            switch (repository)
            {
                case RepositoryType.Opened:
                    total = this.moduleOpenedInfo.Count(filter: null, text: null, projectId: projectId, type: type, userId: currentUser, level: level);
                    break;
                case RepositoryType.All:
                    total = this.moduleAllInfo.Count(filter: null, text: null, projectId: projectId, type: type, userId: currentUser, level: level);
                    break;
                case RepositoryType.Closed:
                    total = this.moduleClosedInfo.Count(filter: null, text: null, projectId: projectId, type: type, userId: currentUser, level: level);
                    break;
            }
            return total;
        }

        /// <summary>
        /// Se encarga de realizar la consulta a la lista de elementos acorde a los parametros enviados
        /// </summary>
        /// <param name="projectId">Filtro por el identificador de proyecto</param>
        /// <param name="type">Filtro por el tipo de elemento</param>
        /// <param name="pageinfo">Modelo de paginado para la consulta</param>
        /// <returns> Lista con los registros que aplican a los filtros enviados por parametro </returns>
        [ExceptionCallHandler]
        public List<ItemInfo> List(int? projectId = null, RenlazaType? type = null, PageInfo pageinfo = null, RepositoryType repository = RepositoryType.Opened)
        {
            // Stays empty for an unhandled repository.
            List<ItemInfo> listCast = new List<ItemInfo>();
            var level = Generic.GetAccessLevel(type);
            if (level >= AccessLevel.SLAList)
                level = AccessLevel.SLAList;
            var currentUser = Generic.GetCurrentUser();
            switch (repository)
            {
                case RepositoryType.Opened:
                    // as yields null instead of throwing for an element that is not an ItemInfo.
                    listCast = this.moduleOpenedInfo.List(text: null, filter: null, projectId: projectId, type: type, userId: currentUser, level: level, repository: RepositoryType.Opened, pageinfo: pageinfo).Select(x => x as ItemInfo).ToList();
                    break;
                case RepositoryType.All:
                    listCast = this.moduleAllInfo.List(text: null, filter: null, projectId: projectId, type: type, userId: currentUser, level: level, repository: RepositoryType.All, pageinfo: pageinfo).Select(x => x as ItemInfo).ToList();
                    break;
                case RepositoryType.Closed:
                    listCast = this.moduleClosedInfo.List(text: null, filter: null, projectId: projectId, type: type, userId: currentUser, level: level, repository: RepositoryType.Closed, pageinfo: pageinfo).Select(x => x as ItemInfo).ToList();
                    break;
            }
            return listCast;
        }

        /// <summary>
        /// Se encarga de realizar la consulta a la lista de elementos acorde a los parametros enviados
        /// </summary>
        /// <param name="projectId">Filtro por el identificador de proyecto</param>
        /// <param name="type">Filtro por el tipo de elemento</param>
        /// <param name="pageinfo">Modelo de paginado para la consulta</param>
        /// <returns> Lista con los registros que aplican a los filtros enviados por parametro </returns>
        [ExceptionCallHandler]
        public List<ItemInfo> ListBasic(int? projectId = null, RenlazaType? type = null, PageInfo pageinfo = null, RepositoryType repository = RepositoryType.Opened)
        {
            List<ItemInfo> listCast = new List<ItemInfo>();
            var level = Generic.GetAccessLevel(type);
            if (level >= AccessLevel.SLAList)
                level = AccessLevel.SLAList;
            var currentUser = Generic.GetCurrentUser();
            switch (repository)
            {
                case RepositoryType.Opened:
                    // Open items come from moduleOpened rather than moduleOpenedInfo.
                    listCast = this.moduleOpened.List(text: null, filter: null, projectId: projectId, type: type, userId: currentUser, level: level, repository: RepositoryType.Opened, pageinfo: pageinfo).Select(x => x as ItemInfo).ToList();
                    break;
                case RepositoryType.All:
                case RepositoryType.Closed:
                    // All and Closed both read the last warehouse snapshot, with the repository
                    // passed through to tell them apart.
                    listCast = this.moduleDWLast.List(text: null, filter: null, projectId: projectId, type: type, userId: currentUser, level: level, repository: repository, pageinfo: pageinfo).Select(x => x as ItemInfo).ToList();
                    break;
            }
            return listCast;
        }

        /// <summary>
        /// Se encarga de realizar la consulta a la lista de elementos acorde a los parametros enviados
        /// </summary>
        /// <param name="pageinfo">Modelo de paginado para la consulta</param>
        /// <param name="projectIds">Lista de proyectos para buscar</param>
        /// <param name="types">Lista de tipos de elemento para buscar</param>
        /// <returns> Lista con los registros que aplican a los filtros enviados por parametro </returns>
        [ExceptionCallHandler]
        public List<ItemInfo> List(int[] projectIds = null, RenlazaType[] types = null, PageInfo pageinfo = null, RepositoryType repository = RepositoryType.Opened)
        {
            List<ItemInfo> list = new List<ItemInfo>();
            // The level is fixed at SLAList and not derived from the current user's level for any
            // type.
            AccessLevel level = AccessLevel.SLAList;
            var currentUser = Generic.GetCurrentUser();
            switch (repository)
            {
                case RepositoryType.Opened:
                    list = this.moduleOpenedInfo.List(text: null, filter: null, projectIds: projectIds, types: types, userId: currentUser, level: level, repository: RepositoryType.Opened, pageinfo: pageinfo).Select(x => x as ItemInfo).ToList();
                    break;
                case RepositoryType.All:
                    list = this.moduleAllInfo.List(text: null, filter: null, projectIds: projectIds, types: types, userId: currentUser, level: level, repository: RepositoryType.All, pageinfo: pageinfo).Select(x => x as ItemInfo).ToList();
                    break;
                case RepositoryType.Closed:
                    list = this.moduleClosedInfo.List(text: null, filter: null, projectIds: projectIds, types: types, userId: currentUser, level: level, repository: RepositoryType.Closed, pageinfo: pageinfo).Select(x => x as ItemInfo).ToList();
                    break;
            }
            return list;
        }



        /// <summary>
        /// Se encarga de realizar la busqueda acorde a los parametros enviados
        /// </summary>
        /// <param name="filter">Expresión del filtro de busqueda</param>
        /// <param name="pageinfo">Modelo de paginado para la consulta</param>
        /// <returns> Lista con los registros que aplican a los filtros enviados por parametro </returns>
        [ExceptionCallHandler]
        public List<ItemInfo> Search(Expression<Func<ItemInfo, bool>> filter, int? projectId = null, RenlazaType? type = null, PageInfo pageinfo = null, RepositoryType repository = RepositoryType.Opened)
        {
            var list = new List<ItemInfo>();
            var level = Generic.GetAccessLevel(type);
            if (level >= AccessLevel.SLAList)
                level = AccessLevel.SLAList;
            var currentUser = Generic.GetCurrentUser();

            switch (repository)
            {
                case RepositoryType.Opened:
                    // Each repository has its own entity type, so the filter is rewritten for the
                    // one being read.
                    var filterOpenCast = filter.Cast<ItemInfo, bool, ItemOpenedInfo>(new ItemOpenedInfo());
                    list = this.moduleOpenedInfo.List(filter: filterOpenCast, projectId: projectId, type: type, userId: currentUser, level: level, repository: RepositoryType.Opened, pageinfo: pageinfo).Select(x => x as ItemInfo).ToList();
                    break;
                case RepositoryType.All:
                    var filterAllCast = filter.Cast<ItemInfo, bool, ItemAllInfo>(new ItemAllInfo());
                    list = this.moduleAllInfo.List(filter: filterAllCast, projectId: projectId, type: type, userId: currentUser, level: level, repository: RepositoryType.All, pageinfo: pageinfo).Select(x => x as ItemInfo).ToList();
                    break;
                case RepositoryType.Closed:
                    var filterClosedCast = filter.Cast<ItemInfo, bool, ItemClosedInfo>(new ItemClosedInfo());
                    list = this.moduleClosedInfo.List(filter: filterClosedCast, projectId: projectId, type: type, userId: currentUser, level: level, repository: RepositoryType.Closed, pageinfo: pageinfo).Select(x => x as ItemInfo).ToList();
                    break;
            }
            return list;
        }
        #endregion
    }
}
