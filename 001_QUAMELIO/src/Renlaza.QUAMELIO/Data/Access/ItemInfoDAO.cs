namespace Renlaza.QUAMELIO.Data.Access
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Linq.Expressions;
    using Renlaza.QUAMELIO.Data.Context;
    using Renlaza.QUAMELIO.Entities;
    using Renlaza.ASMS.Entities;

    /// <summary>
    /// Provee la funcionalidad necesaria para el manejo de datos
    /// de la entidad <see cref="ItemInfo"/>.
    /// </summary>
    /// <typeparam name="TEntityType">Tipo de la entidad.</typeparam>
    public abstract class ItemInfoDAO<TEntityType> : ItemDAO<TEntityType>
            where TEntityType : ItemInfo
    {
        /// <summary>
        /// Inicializa una nueva instancia de la clase <see cref="ItemInfoDAO{TEntityType}"/>.
        /// </summary>
        /// <param name="context">Contexto.</param>
        public ItemInfoDAO(QUAMELIOContext context) : base(context)
        {
        }

        /// <summary>
        /// Contar las tareas pendientes del item
        /// </summary>
        /// <param name="itemId">Id del item</param>
        /// <param name="statusId">Estado que define que la tarea esta pendiente</param>
        /// <returns>Cantidad de tareras con el estado</returns>
        public int CountPendingTask(int itemId, int statusId)
        {
            // Counts TaskBase items whose AddInt3 is itemId and whose AddInt4 is a task id with a
            // TaskStatus row for statusId that has Block set. The whole filter is translated into
            // one query, so an item with no AddInt3 or AddInt4 is simply not counted.
            System.Linq.Expressions.Expression<System.Func<TEntityType, bool>> filter = x => x.Type == RenlazaType.TaskBase &&
                                                                                             (from z in context.TaskStatus where z.StatusId == statusId && z.Block select z.TaskId).Contains(x.AddInt4.Value) &&
                                                                                              x.AddInt3.Value == itemId;

            return context.Set<TEntityType>().Where(filter).Count();
        }

        /// <summary>
        /// Contar las tareas pendientes del item
        /// </summary>
        /// <param name="itemId">Id del item</param>
        /// <returns>Cantidad de tareras con el estado</returns>
        public int CountPendingTask(int itemId)
        {
            // Same count without the status condition: every TaskBase item whose AddInt3 is
            // itemId, whatever its state.
            System.Linq.Expressions.Expression<System.Func<TEntityType, bool>> filter = x => x.Type == RenlazaType.TaskBase &&
                                                                                             x.AddInt3.Value == itemId;

            return context.Set<TEntityType>().Where(filter).Count();
        }

        /// <summary>
        /// Retorna una lista de todas las entidades tipo configurado
        /// </summary>
        /// <param name="sourceType">Source type to obtain</param>
        /// <param name="targetType">Target type to obtain</param>
        /// <param name="projectId">Proyect tye</param>
        /// <returns>List of items</returns>
        public List<TEntityType> ListbyTypes(RenlazaType sourceType, RenlazaType targetType, int projectId)
        {
            // An item matches when it belongs to projectId and is the ChildId of an
            // ItemOpenedSelfs relation whose TypeId is a relation type from sourceType to
            // targetType. Relations with no TypeId never match.
            System.Linq.Expressions.Expression<System.Func<TEntityType, bool>> filter = x =>
                   x.ProjectId == (int?)projectId &&
                   (from f in context.ItemOpenedSelfs
                    where (from y in context.RelationTypes
                           where y.SourceType == sourceType && y.TargetType == targetType
                           select y.Id).Contains(f.TypeId.Value)
                    select f.ChildId).Contains(x.Id);

            // The named projectId argument picks the int? overload of List. A bare List(filter)
            // fits both List overloads and would not compile. The project is already restricted
            // inside the filter.
            return List(filter, projectId: null);
        }

        /// <summary>
        /// Retorna una lista de entidades que cumplen el filtro y las condiciones generales.
        /// </summary>
        /// <param name="filter">Filtro.</param>
        /// <param name="projectId">Id del proyecto.</param>
        /// <param name="type">Tipo de item.</param>
        /// <param name="customerId">Id del cliente.</param>
        /// <param name="companyId">Id de la compañía.</param>
        /// <param name="ciId">Id del CI.</param>
        /// <param name="userId">Id del usuario.</param>
        /// <param name="modelId">Id del modelo.</param>
        /// <param name="level">Nivel de acceso.</param>
        /// <param name="repository">Repositorio.</param>
        /// <param name="pageinfo">Información de paginación.</param>
        /// <returns>Lista de entidades.</returns>
        public List<TEntityType> List(Expression<Func<TEntityType, bool>> filter, int? projectId = null, RenlazaType? type = null, int? customerId = null, int? companyId = null, int? ciId = null, int? userId = null, int? modelId = null, AccessLevel? level = AccessLevel.All, RepositoryType repository = RepositoryType.Current, PageInfo pageinfo = null)
        {
            // The caller's filter and the general clause are combined with AND, so an entity must
            // pass both.
            return base.List(ExpressionExtension.And(filter, GeneralClause(projectId, type, customerId, companyId, ciId, userId, modelId, level, repository)), pageinfo, false);
        }

        /// <summary>
        /// Retorna una lista de entidades que cumplen el texto, el filtro y las condiciones generales.
        /// </summary>
        /// <param name="text">Texto de búsqueda.</param>
        /// <param name="filter">Filtro en texto.</param>
        /// <param name="projectIds">Ids de los proyectos.</param>
        /// <param name="types">Tipos de item.</param>
        /// <param name="customerId">Id del cliente.</param>
        /// <param name="companyId">Id de la compañía.</param>
        /// <param name="ciId">Id del CI.</param>
        /// <param name="userId">Id del usuario.</param>
        /// <param name="modelId">Id del modelo.</param>
        /// <param name="level">Nivel de acceso.</param>
        /// <param name="repository">Repositorio.</param>
        /// <param name="pageinfo">Información de paginación.</param>
        /// <returns>Lista de entidades.</returns>
        public List<TEntityType> List(string text, string filter, int[] projectIds = null, RenlazaType[] types = null, int? customerId = null, int? companyId = null, int? ciId = null, int? userId = null, int? modelId = null, AccessLevel? level = AccessLevel.All, RepositoryType repository = RepositoryType.Current, PageInfo pageinfo = null)
        {
            // All three clauses are joined with AND, so an entity must match the search text, the
            // parsed filter and the general conditions.
            return base.List(ExpressionExtension.And(WhereClause(text), ExpressionExtension.And(ParsedClause(filter), GeneralClause(projectIds, types, customerId, companyId, ciId, userId, modelId, level, repository))), pageinfo, false);
        }

        /// <summary>
        /// Retorna una lista de entidades que cumplen el filtro y las condiciones generales
        /// para varios proyectos y tipos.
        /// </summary>
        /// <param name="filter">Filtro.</param>
        /// <param name="projectIds">Ids de los proyectos.</param>
        /// <param name="types">Tipos de item.</param>
        /// <param name="customerId">Id del cliente.</param>
        /// <param name="companyId">Id de la compañía.</param>
        /// <param name="ciId">Id del CI.</param>
        /// <param name="userId">Id del usuario.</param>
        /// <param name="modelId">Id del modelo.</param>
        /// <param name="level">Nivel de acceso.</param>
        /// <param name="repository">Repositorio.</param>
        /// <param name="pageinfo">Información de paginación.</param>
        /// <returns>Lista de entidades.</returns>
        public List<TEntityType> List(Expression<Func<TEntityType, bool>> filter, int[] projectIds = null, RenlazaType[] types = null, int? customerId = null, int? companyId = null, int? ciId = null, int? userId = null, int? modelId = null, AccessLevel? level = AccessLevel.All, RepositoryType repository = RepositoryType.Current, PageInfo pageinfo = null)
        {
            // Same as the single-project List, but arrays of projects and types go to the array
            // form of GeneralClause.
            return base.List(ExpressionExtension.And(filter, GeneralClause(projectIds, types, customerId, companyId, ciId, userId, modelId, level, repository)), pageinfo, false);
        }

        /// <summary>
        /// Retorna las entidades con rangos de fechas programadas dentro del periodo.
        /// </summary>
        /// <param name="startTime">Fecha inicial.</param>
        /// <param name="endTime">Fecha final.</param>
        /// <param name="projectId">Id del proyecto.</param>
        /// <param name="type">Tipo de item.</param>
        /// <param name="customerId">Id del cliente.</param>
        /// <param name="userId">Id del usuario.</param>
        /// <param name="pageinfo">Información de paginación.</param>
        /// <returns>Lista de entidades.</returns>
        public List<TEntityType> ListFSC(DateTime startTime, DateTime endTime, int? projectId = null, RenlazaType? type = null, int? customerId = null, int? userId = null, PageInfo pageinfo = null)
        {
            // && binds tighter than ||, so an entity matches when any one of its three scheduled
            // pairs (AddDate1-2, 3-4, 5-6) lies wholly inside the period. With startTime 08:00 and
            // endTime 18:00, a pair from 07:00 to 12:00 does not match, because partial overlap is
            // not enough. A pair with either date missing compares false and never matches.
            return base.List(ExpressionExtension.And(GeneralClause(projectId, type, customerId, null, null, userId, null, AccessLevel.All, RepositoryType.Current), x => x.AddDate1 >= startTime && x.AddDate2 <= endTime || x.AddDate3 >= startTime && x.AddDate4 <= endTime || x.AddDate5 >= startTime && x.AddDate6 <= endTime), pageinfo, false);
        }

        /// <summary>
        /// Retorna las entidades que tienen algún rango de fechas programado.
        /// </summary>
        /// <param name="projectId">Id del proyecto.</param>
        /// <param name="type">Tipo de item.</param>
        /// <param name="customerId">Id del cliente.</param>
        /// <param name="userId">Id del usuario.</param>
        /// <param name="pageinfo">Información de paginación.</param>
        /// <returns>Lista de entidades.</returns>
        public List<TEntityType> ListFSC(int? projectId = null, RenlazaType? type = null, int? customerId = null, int? userId = null, PageInfo pageinfo = null)
        {
            // An entity matches when at least one pair has both its start and its end set. A pair
            // with only one side set does not count.
            return base.List(ExpressionExtension.And(GeneralClause(projectId, type, customerId, null, null, userId, null, AccessLevel.All, RepositoryType.Current), x => x.AddDate1.HasValue && x.AddDate2.HasValue || x.AddDate3.HasValue && x.AddDate4.HasValue || x.AddDate5.HasValue && x.AddDate6.HasValue), pageinfo, false);
        }

        /// <summary>
        /// Retorna las entidades con encuesta pendiente.
        /// </summary>
        /// <param name="userId">Id del usuario.</param>
        /// <param name="projectId">Id del proyecto.</param>
        /// <param name="type">Tipo de item.</param>
        /// <returns>Lista de entidades.</returns>
        public List<TEntityType> ListPendSurvey(int? userId, int? projectId, RenlazaType? type)
        {
            // A non-null SurveyToken marks a pending survey. projectId: null picks the int?
            // overload of List, and the project is already in the clause.
            return List(ExpressionExtension.And(GeneralClause(projectId, type, userId, null, null, null, null, AccessLevel.All, RepositoryType.Current), x => x.SurveyToken != null), projectId: null);
        }

        /// <summary>
        /// Cuenta las entidades que cumplen el filtro, el texto y las condiciones generales.
        /// </summary>
        /// <param name="filter">Filtro.</param>
        /// <param name="text">Texto.</param>
        /// <param name="projectId">Id del proyecto.</param>
        /// <param name="type">Tipo de item.</param>
        /// <param name="customerId">Id del cliente.</param>
        /// <param name="companyId">Id de la compañía.</param>
        /// <param name="ciId">Id del CI.</param>
        /// <param name="userId">Id del usuario.</param>
        /// <param name="modelId">Id del modelo.</param>
        /// <param name="level">Nivel de acceso.</param>
        /// <returns>Cantidad de entidades.</returns>
        public int Count(string filter, string text, int? projectId = null, RenlazaType? type = null, int? customerId = null, int? companyId = null, int? ciId = null, int? userId = null, int? modelId = null, AccessLevel? level = AccessLevel.All)
        {
            // Counts with the same general conditions as List, always in the Current repository.
            return base.ListCountSearch(ExpressionExtension.And(GeneralClause(projectId, type, customerId, companyId, ciId, userId, modelId, level, RepositoryType.Current), ExpressionExtension.And(ParsedClause(text), WhereClause(filter))));
        }

        /// <summary>
        /// Cuenta los casos similares al item.
        /// </summary>
        /// <param name="item">Item de referencia.</param>
        /// <param name="type">Tipo de item.</param>
        /// <returns>Cantidad de casos similares.</returns>
        public int CountCaseMatch(ItemInfo item, RenlazaType type)
        {
            // Only CaseMatchClause is passed here, with no general clause, so this count can
            // differ from what ListCaseMatch returns.
            return base.ListCountSearch(CaseMatchClause(item, type));
        }

        /// <summary>
        /// Retorna los casos similares al item.
        /// </summary>
        /// <param name="item">Item de referencia.</param>
        /// <param name="type">Tipo de item.</param>
        /// <param name="level">Nivel de acceso.</param>
        /// <param name="repository">Repositorio.</param>
        /// <param name="pageinfo">Información de paginación.</param>
        /// <returns>Lista de casos similares.</returns>
        public List<TEntityType> ListCaseMatch(ItemInfo item, RenlazaType type, AccessLevel? level = AccessLevel.All, RepositoryType repository = RepositoryType.Current, PageInfo pageinfo = null)
        {
            // Unlike CountCaseMatch, this adds the general clause with the given level and
            // repository.
            return List(CaseMatchClause(item, type), projectId: null, level: level, repository: repository, pageinfo: pageinfo);
        }
    }
}
