using Renlaza.QUAMELIO.Data.Context;
using Renlaza.QUAMELIO.Entities;
using Renlaza.ASMS.Data.Access;
using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Entities;
using Renlaza.CMDB.Data.Access;
using Renlaza.CMDB.Data.Context;
using Renlaza.CMDB.Entities;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Text.RegularExpressions;

namespace Renlaza.QUAMELIO.Data.Access
{
    /// <summary>
    /// Establece la relación de un caso con otras entidades
    /// </summary>
    /// <typeparam name="TEntityType">Entidad asociada</typeparam>
    public abstract class EventDAO<TEntityType> : BaseDAO<TEntityType, QUAMELIOContext> where TEntityType : EventInfo
    {
        /// <summary>
        /// Instancia una nueva clase EventDAO
        /// </summary>
        /// <param name="context">Instancia de QUAMELIO db</param>
        public EventDAO(QUAMELIOContext context) : base(context) { }

        /// <summary>
        /// Obtiene la expresion de consulta por ID de casos, por ID de usuario y por tipo de caso
        /// </summary>
        /// <param name="projectId">Id del proyecto</param>
        /// <param name="userId">id del agente</param>
        /// <param name="type">tipo de caso</param>
        /// <param name="repository">Tipo de repositorio</param>
        /// <param name="viewId">Id de la vista</param>
        /// <param name="serviceId">Id del servicio</param>
        /// <returns>Expresion la consulta</returns>
        protected virtual Expression<Func<TEntityType, bool>> GeneralClause(int? projectId, int? userId = default(int?), int? viewId = default(int?), EventType? type = default(EventType?), int? serviceId = default(int?), RepositoryType repository = RepositoryType.Actives)
        {
            //Expresión inicial
            Expression<Func<TEntityType, bool>> expression = x => true;

            // The Environments view skips the project filter, so it spans all projects. A null
            // viewId is not equal to Environments, so the project filter still applies then.
            if (projectId.HasValue && viewId != (int)ListViewMode.Environments)
                expression = expression.And(x => x.ProjectId == projectId.Value);

            if (type.HasValue) 
                expression = expression.And(x => x.Type == type.Value);

            // View filters need both values. With a null userId, the Mine and Group views add no
            // restriction.
            if(viewId.HasValue && userId.HasValue)
            {
                switch (viewId.Value)
                {
                    case (int)ListViewMode.Mine:
                        expression = expression.And(x => x.ResponsibleId == userId);
                        break;
                    case (int)ListViewMode.Group:
                        // Keeps events whose group is one of the groups the user belongs to.
                        expression = expression.And(x => context.UserGroups.Where(y => y.UserId == userId).Select(y=>y.GroupId).Contains((int)x.GroupId));
                        break;
                    default:
                        break;
                }
            }

            if (serviceId.HasValue)
                expression = expression.And(x => context.SlaCis.Where(y => y.ServiceId == serviceId.Value).Select(y=>y.CiId).Contains((int)x.CiId));

            // Actives keeps FinalStatus 0 and Closeds keeps 1. Any other RepositoryType adds no
            // status filter, so both open and closed events come back.
            if (repository == RepositoryType.Actives)
            {
                expression = expression.And(x => x.FinalStatus == 0);
            }
            else if (repository == RepositoryType.Closeds)
            {
                expression = expression.And(x => x.FinalStatus == 1);
            }

            // Never null. With every argument empty it is still x => true.
            return expression;
        }

        /// <summary>
        /// Obtiene la expresion de consulta por un texto sobre los campos de la clase EventInfo
        /// </summary>
        /// <param name="text">Texto a consultar</param> 
        /// <returns>Expresion la consulta</returns>
        protected Expression<Func<TEntityType, bool>> WhereClause(string text)
        {
            //Expresión inicial
            Expression<Func<TEntityType, bool>> expression = x => true;

            // Only null skips the search. Blank text is trimmed to the empty string and searched
            // for as such.
            if (text != null)
            {
                // The text is uppercased once here and each column is uppercased in the query, so
                // matching ignores case.
                text = text.Trim().ToUpper();

                //Expresión por los campos de la clase EventInfo
                expression = CiClause(text).Or(x => x.Identifier.ToUpper().Contains(text)
                        || x.Description.ToUpper().Contains(text)
                        || x.SourceName.ToUpper().Contains(text)
                    );
            }

            return expression;
        }

        /// <summary>
        /// Obtiene la expresion de consulta por un texto sobre los campos de la clase CIOpenedInfo
        /// </summary>
        /// <param name="text">Texto a consultar</param> 
        /// <returns>Expresion la consulta</returns>
        protected Expression<Func<TEntityType, bool>> CiClause(string text)
        {

            //Ci asociadas al caso
            Expression<Func<CIOpenedInfo, bool>> ciclause = new CIOpenedDAO((CMDBContext)context).WhereClause(text);

            //Expresión de consulta
            Expression<Func<TEntityType, bool>> expression = x => context.CIOpeneds.Where(ciclause).Select(z => z.Id).Contains(x.CiId.Value);

            //Retorna la expresión de consulta construida
            return expression;
        }
        
        /// <summary>
        /// Obtiene la expresion de consulta por un ParameterExpression, con los campos a peticion
        /// </summary>
        /// <param name="text">Filtro a parsear</param>
        /// <returns>Expresion la consulta.</returns>
        public override Expression<Func<TEntityType, bool>> ParsedClause(String text)
        {
            //Expresión inicial
            Expression<Func<TEntityType, bool>> expression = x => true;

            // A blank filter returns x => true. The steps below must run in this order: date, then
            // type, then on-request fields. Each appends to the shared values list and rewrites
            // its literals as @n placeholders that index into it. The parsed lambda is then
            // visited so that references to on-request fields become subqueries built by
            // AditionalClause.
            if (!string.IsNullOrWhiteSpace(text))
            {
                //Lista de valores obtenidos de los filtros
                var values = new List<Object>();

                //Parsea date
                text = Generic.ParseDatetime(text, values);

                //Parsea tipo de caso
                text = ParseType(text, values);

                //Parsea campos a petición
                text = Generic.ParseAditional(text, values);

                //Construye el filtro
                expression = expression.And(System.Linq.Dynamic.Core.DynamicExpressionParser.ParseLambda<TEntityType, bool>(System.Linq.Dynamic.Core.ParsingConfig.Default, false, text, values.ToArray()));

                //Visita el filtro para modificar los campos a petición
                expression = (Expression<Func<TEntityType, bool>>)new AditionalVisitor<TEntityType>(expression.Parameters[0], AditionalClause).Visit(expression);
            }

            return expression;
        }

        /// <summary>
        /// Obtiene la expresión del filtro a construir en la consulta de campos a petición
        /// </summary>
        /// <param name="filter">Expresión con los campos del filtro</param>
        /// <returns>Expresión del filtro</returns>
        public virtual Expression<Func<TEntityType, bool>> AditionalClause(Expression<Func<FieldDataInfo, bool>> filter)
        {
            // Keeps entities whose Id appears as ItemId in a FieldAllData row that matches filter.
            // The subquery stays inside the same database query.
            return x => context.FieldAllData.Where(filter).Select(y => y.ItemId).Contains(x.Id);
        }

        /// <summary>
        /// Obtiene la expresión del filtro a construir en la consulta de campos a petición con validación de tipos
        /// </summary>
        /// <param name="type">Tipo de valor del filtro</param>
        /// <param name="fieldId">Identificador del campo del filtro</param>
        /// <param name="operatorType">Operador del filtro</param>
        /// <param name="objectValue">Valor del filtro</param>
        /// <returns>Expresión del filtro</returns>
        private Expression<Func<TEntityType, bool>> AditionalClause(string type, int fieldId, ExpressionType operatorType, object objectValue)
        {
            // Returns null for any type name not listed and for any operator a type does not
            // support. String and Boolean handle only Equal and NotEqual. Unboxing objectValue
            // throws InvalidCastException unless its boxed type matches exactly, for example a
            // boxed long under "Int32".
            Expression<Func<TEntityType, bool>> expression = null;

            if (type == "String")
            {
                string value = (string)objectValue;
                switch (operatorType)
                {
                    case ExpressionType.Equal:
                        expression = AditionalClause(x => x.FieldId == fieldId && x.StringValue == value);
                        break;
                    case ExpressionType.NotEqual:
                        expression = AditionalClause(x => x.FieldId == fieldId && x.StringValue != value);
                        break;
                    default:
                        break;
                }
            }
            else if (type == "Contains")
            {
                string value = (string)objectValue;
                expression = AditionalClause(x => x.FieldId == fieldId && x.StringValue.ToUpper().Contains(value));
            }
            else if (type == "DateTime")
            {
                DateTime value = (DateTime)objectValue;
                switch (operatorType)
                {
                    case ExpressionType.Equal:
                        expression = AditionalClause(x => x.FieldId == fieldId && x.DateValue == value);
                        break;
                    case ExpressionType.NotEqual:
                        expression = AditionalClause(x => x.FieldId == fieldId && x.DateValue != value);
                        break;
                    case ExpressionType.GreaterThan:
                        expression = AditionalClause(x => x.FieldId == fieldId && x.DateValue > value);
                        break;
                    case ExpressionType.GreaterThanOrEqual:
                        expression = AditionalClause(x => x.FieldId == fieldId && x.DateValue >= value);
                        break;
                    case ExpressionType.LessThan:
                        expression = AditionalClause(x => x.FieldId == fieldId && x.DateValue < value);
                        break;
                    case ExpressionType.LessThanOrEqual:
                        expression = AditionalClause(x => x.FieldId == fieldId && x.DateValue <= value);
                        break;
                    default:
                        break;
                }
            }
            else if (type == "Int32")
            {
                int value = (int)objectValue;
                switch (operatorType)
                {
                    case ExpressionType.Equal:
                        expression = AditionalClause(x => x.FieldId == fieldId && x.IntValue == value);
                        break;
                    case ExpressionType.NotEqual:
                        expression = AditionalClause(x => x.FieldId == fieldId && x.IntValue != value);
                        break;
                    case ExpressionType.GreaterThan:
                        expression = AditionalClause(x => x.FieldId == fieldId && x.IntValue > value);
                        break;
                    case ExpressionType.GreaterThanOrEqual:
                        expression = AditionalClause(x => x.FieldId == fieldId && x.IntValue >= value);
                        break;
                    case ExpressionType.LessThan:
                        expression = AditionalClause(x => x.FieldId == fieldId && x.IntValue < value);
                        break;
                    case ExpressionType.LessThanOrEqual:
                        expression = AditionalClause(x => x.FieldId == fieldId && x.IntValue <= value);
                        break;
                    default:
                        break;
                }
            }
            else if (type == "Double")
            {
                double value = (double)objectValue;
                switch (operatorType)
                {
                    case ExpressionType.Equal:
                        expression = AditionalClause(x => x.FieldId == fieldId && x.FloatValue == value);
                        break;
                    case ExpressionType.NotEqual:
                        expression = AditionalClause(x => x.FieldId == fieldId && x.FloatValue != value);
                        break;
                    case ExpressionType.GreaterThan:
                        expression = AditionalClause(x => x.FieldId == fieldId && x.FloatValue > value);
                        break;
                    case ExpressionType.GreaterThanOrEqual:
                        expression = AditionalClause(x => x.FieldId == fieldId && x.FloatValue >= value);
                        break;
                    case ExpressionType.LessThan:
                        expression = AditionalClause(x => x.FieldId == fieldId && x.FloatValue < value);
                        break;
                    case ExpressionType.LessThanOrEqual:
                        expression = AditionalClause(x => x.FieldId == fieldId && x.FloatValue <= value);
                        break;
                    default:
                        break;
                }
            }
            else if (type == "Boolean")
            {
                bool value = (bool)objectValue;
                switch (operatorType)
                {
                    case ExpressionType.Equal:
                        expression = AditionalClause(x => x.FieldId == fieldId && x.BoolValue == value);
                        break;
                    case ExpressionType.NotEqual:
                        expression = AditionalClause(x => x.FieldId == fieldId && x.BoolValue != value);
                        break;
                    default:
                        break;
                }
            }

            return expression;
        }

        /// <summary>
        /// Parsea la propiedad Type a Int32
        /// </summary>
        /// <param name="text">Filtro a parsear</param>
        /// <param name="values">Valores del filtro</param>
        /// <returns>Filtro parseado</returns>
        private string ParseType(string text, List<object> values)
        {
            //Valida que el filtro no sea vacío o nulo
            if (!string.IsNullOrWhiteSpace(text))
            {
                //Contador de los valores para incrementar el índice de cada uno
                int i = values.Count;

                // Each "Type == n" literal is replaced by an indexed placeholder, and the value is
                // stored as EventType, so the dynamic parser compares the enum. i starts at
                // values.Count so indices continue after those added by earlier steps. For
                // example, with two date values already at @0 and @1, "Type == 3" becomes "Type ==
                // @2" and values[2] holds (EventType)3.
                foreach (Match m in Regex.Matches(text, @"Type == \d+?"))
                {
                    //Valor numérico
                    int type;

                    //Valida si el valor es un número y lo parsea
                    if (int.TryParse(m.Value.Replace("Type == ", "").Replace("\")", ""), out type))
                    {
                        //Reemplaza el valor numérico por lo tipos del caso (Requerimiento, Incidente)
                        values.Add((EventType)type);

                        //Reemplaza en el filtro por declaración de los valores en el filtro por un valor con índice
                        text = text.Replace(m.Value, "Type == @" + i.ToString());
                        i++;
                    }
                }
            }
            return text;
        }

        /// <summary>
        /// Obtiene una lista del tipo de entidad con la cual se hizo la instancia de caso, con la consulta en paginación.
        /// </summary>
        /// <param name="text">Texto para construir la expresión</param>
        /// <param name="filter">Filtro a peticion parseado</param>
        /// <param name="projectId">Id del proyecto</param>
        /// <param name="userId">Id del agente</param>
        /// <param name="type">Tipo de caso</param>
        /// <param name="repository">Tipo de repositorio</param>
        /// <param name="viewId">Id de la vista</param>
        /// <param name="serviceId">Id del servicio</param>
        /// <param name="pageinfo">Obtiene la página actual</param>
        /// <returns>Lista de casos, con la consulta en paginación.</returns>
        public List<TEntityType> List(String text, String filter, int? projectId, int? userId = default(int?), int? viewId = default(int?), EventType? type = default(EventType?), int? serviceId = default(int?), RepositoryType repository = RepositoryType.Actives, PageInfo pageinfo = null)
        {
            // The parsed filter, the text search and the general scope are ANDed, so a row must
            // pass all three.
            return List(ParsedClause(filter).And(WhereClause(text).And(GeneralClause(projectId, userId, viewId, type, serviceId, repository))), pageinfo, false);
        }

        /// <summary>
        /// Obtiene una lista del tipo de entidad con la cual se hizo la instancia de caso, con la consulta en paginación.
        /// </summary>
        /// <param name="text">Texto para construir la expresión</param>
        /// <param name="filter">Filtro a peticion parseado</param>
        /// <param name="projectId">Id del proyecto</param>
        /// <param name="userId">Id del agente</param>
        /// <param name="type">Tipo de caso</param>
        /// <param name="repository">Tipo de repositorio</param>
        /// <param name="viewId">Id de la vista</param>
        /// <param name="serviceId">Id del servicio</param>
        /// <param name="pageinfo">Obtiene la página actual</param>
        /// <returns>Lista de casos, con la consulta en paginación.</returns>
        public List<TEntityType> ListBase(String text, String filter, int? projectId, int? userId = default(int?), int? viewId = default(int?), EventType? type = default(EventType?), int? serviceId = default(int?), RepositoryType repository = RepositoryType.Actives, PageInfo pageinfo = null)
        {
            // Same composition as List, but it goes to base.ListBase.
            return base.ListBase(ParsedClause(filter).And(WhereClause(text).And(GeneralClause(projectId, userId, viewId, type, serviceId, repository))), pageinfo);
        }

        /// <summary>
        /// Retorna la lista de casos que tienen mas de una relación con proyectos
        /// </summary>
        /// <param name="query">consulta filtrada de casos</param>
        /// <param name="relationFilter">Relaciones que pertenecen a los rangos de proyectos</param>
        /// <returns>Lista de casos con mas de una relación de proyectos</returns>
        public virtual List<TEntityType> ListbyChild(IQueryable<TEntityType> query, IQueryable<RelationInfo> relationFilter)
        {
            // The base version ignores relationFilter and returns the query as filtered.
            // Subclasses override it to apply the relation set.
            return query.ToList();
        }

        /// <summary>
        /// Retorna la lista de casos que tienen mas de una relación con proyectos
        /// </summary>
        /// <param name="query">consulta filtrada de casos</param>
        /// <param name="relationFilter">Relaciones que pertenecen a los rangos de proyectos</param>
        /// <returns>Lista de casos con mas de una relación de proyectos</returns>
        public virtual List<TEntityType> ListbyParent(IQueryable<TEntityType> query, IQueryable<RelationInfo> relationFilter)
        {
            // Like ListbyChild, the base version ignores relationFilter.
            return query.ToList();
        }

        /// <summary>
        /// Lista de casos a los que se les ha relacionado una entidad con los estados Abierto
        /// </summary>
        /// <param name="filter">Expresión de consulta</param>
        /// <param name="relationFilter">Expresión de consultas dentro de las relaciones</param>
        /// <returns>Lista de casos por relación</returns>
        public virtual List<TEntityType> ListbyChild(Expression<Func<TEntityType, bool>> filter, Expression<Func<RelationInfo, bool>> relationFilter)
        {
            // A null filter means every row of the set. The filtered relation set is only used by
            // the IQueryable overload, so here it has effect only through an override.
            IQueryable<TEntityType> query = context.Set<TEntityType>();
            if (filter != null)
            {
                query = query.Where(filter);
            }
            return ListbyChild(query, context.EventSelfs.Where(relationFilter));
        }

        /// <summary>
        /// Lista de casos a los que se les ha relacionado una entidad con los Cerrados
        /// </summary>
        /// <param name="filter">Expresión de consulta</param>
        /// <param name="relationFilter">Expresión de consultas dentro de las relaciones</param>
        /// <returns>Lista de casos por relación</returns>
        public virtual List<TEntityType> ListbyClosedChild(Expression<Func<TEntityType, bool>> filter, Expression<Func<RelationInfo, bool>> relationFilter)
        {
            // Closed relations come from ClosedEventSelfs but are still handed to ListbyChild.
            IQueryable<TEntityType> query = context.Set<TEntityType>();
            if (filter != null)
            {
                query = query.Where(filter);
            }
            return ListbyChild(query, context.ClosedEventSelfs.Where(relationFilter));
        }

        /// <summary>
        /// Lista de casos que a los que se les ha relacionado una entidad con los estados Abierto
        /// </summary>
        /// <param name="filter">Expresión de consulta</param>
        /// <param name="relationFilter">Expresión de consultas dentro de las relaciones</param>
        /// <returns>Lista de casos por relación</returns>
        public virtual List<TEntityType> ListbyParent(Expression<Func<TEntityType, bool>> filter, Expression<Func<RelationInfo, bool>> relationFilter)
        {
            // Open relations from EventSelfs are handed to the ListbyParent overload.
            IQueryable<TEntityType> query = context.Set<TEntityType>();
            if (filter != null)
            {
                query = query.Where(filter);
            }
            return ListbyParent(query, context.EventSelfs.Where(relationFilter));
        }

        /// <summary>
        /// Lista de casos que a los que se les ha relacionado una entidad con los estados Cerrado
        /// </summary>
        /// <param name="filter">Expresión de consulta</param>
        /// <param name="relationFilter">Expresión de consultas dentro de las relaciones</param>
        /// <returns>Lista de casos por relación</returns>
        public virtual List<TEntityType> ListbyClosedParent(Expression<Func<TEntityType, bool>> filter, Expression<Func<RelationInfo, bool>> relationFilter)
        {
            // Closed relations from ClosedEventSelfs are handed to ListbyParent.
            IQueryable<TEntityType> query = context.Set<TEntityType>();
            if (filter != null)
            {
                query = query.Where(filter);
            }
            return ListbyParent(query, context.ClosedEventSelfs.Where(relationFilter));
        }

        /// <summary>
        /// Lista de casos a los que se les ha relacionado una CI con los estados Abierto
        /// </summary>
        /// <param name="filter">Expresión de consulta</param>
        /// <param name="relationFilter">Expresión de consultas dentro de las relaciones</param>
        /// <returns>Lista de casos por relación</returns>
        public virtual List<TEntityType> ListbyCI(Expression<Func<TEntityType, bool>> filter, Expression<Func<RelationInfo, bool>> relationFilter)
        {
            IQueryable<TEntityType> query = context.Set<TEntityType>();
            if (filter != null)
            {
                query = query.Where(filter);
            }
            // CI relations go through ListbyChild, so an override of ListbyChild also governs CI
            // lookups.
            return ListbyChild(query, context.EventCis.Where(relationFilter));
        }

        /// <summary>
        /// Lista de casos a los que se les ha relacionado una CI con los estados Cerrado
        /// </summary>
        /// <param name="filter">Expresión de consulta</param>
        /// <param name="relationFilter">Expresión de consultas dentro de las relaciones</param>
        /// <returns>Lista de casos por relación</returns>
        public virtual List<TEntityType> ListbyClosedCI(Expression<Func<TEntityType, bool>> filter, Expression<Func<RelationInfo, bool>> relationFilter)
        {
            IQueryable<TEntityType> query = context.Set<TEntityType>();
            if (filter != null)
            {
                query = query.Where(filter);
            }
            // ClosedEventCis is reached through a BaseContext cast, which throws if the context is
            // not one.
            return ListbyChild(query, ((BaseContext)context).ClosedEventCis.Where(relationFilter));
        }

        /// <summary>
        /// Lista de casos a los que se les ha relacionado una item con los estados Abierto
        /// </summary>
        /// <param name="filter">Expresión de consulta</param>
        /// <param name="relationFilter">Expresión de consultas dentro de las relaciones</param>
        /// <returns>Lista de casos por relación</returns>
        public List<TEntityType> ListbyItem(Expression<Func<TEntityType, bool>> filter, Expression<Func<RelationInfo, bool>> relationFilter)
        {
            IQueryable<TEntityType> query = context.Set<TEntityType>();
            if (filter != null)
            {
                query = query.Where(filter);
            }
            // Item relations from OpenedEventItems also go through ListbyChild.
            return ListbyChild(query, context.OpenedEventItems.Where(relationFilter));
        }

        /// <summary>
        /// Lista de casos a los que se les ha relacionado una item con los estados Cerrado
        /// </summary>
        /// <param name="filter">Expresión de consulta</param>
        /// <param name="relationFilter">Expresión de consultas dentro de las relaciones</param>
        /// <returns>Lista de casos por relación</returns>
        public List<TEntityType> ListbyClosedItem(Expression<Func<TEntityType, bool>> filter, Expression<Func<RelationInfo, bool>> relationFilter)
        {
            IQueryable<TEntityType> query = context.Set<TEntityType>();
            if (filter != null)
            {
                query = query.Where(filter);
            }
            return ListbyChild(query, context.ClosedEventItems.Where(relationFilter));
        }

        /// <summary>
        /// Retorna Listra de eventos por id de CI y
        /// </summary>
        /// <param name="cIId">Id de la CI a buscar</param>
        /// <param name="relationTypeId">Id del tipo de relación</param>
        /// <returns>Lista de eventos</returns>
        public List<TEntityType> ListbyCI(int cIId, int relationTypeId)
        {
            // x => true puts no restriction on events. The CI is matched on the relation's
            // ChildId.
            return ListbyCI(x => true, f => f.ChildId == cIId && f.TypeId == relationTypeId);
        }

        /// <summary>
        /// Retorna Listra de eventos por id de CI y
        /// </summary>
        /// <param name="cIId">Id de la CI a buscar</param>
        /// <param name="relationTypeId">Id del tipo de relación</param>
        /// <returns>Lista de eventos</returns>
        public List<TEntityType> ListbyClosedCI(int cIId, int relationTypeId)
        {
            return ListbyClosedCI(x => true, f => f.ChildId == cIId && f.TypeId == relationTypeId);
        }

        /// <summary>
        /// Retorna Listra de eventos por id de relacion hija
        /// </summary>
        /// <param name="parentId">Id de la relacion hija</param>
        /// <param name="relationTypeId">Id del tipo de relacion</param>
        /// <returns>Lista de eventos</returns>
        public List<TEntityType> ListbyParent(int parentId, int relationTypeId)
        {
            // The given id is matched as ParentId in EventSelfs.
            return ListbyParent(x => true, f => f.ParentId == parentId && f.TypeId == relationTypeId);
        }

        public List<TEntityType> ListbyParentRules(int parentId, int relationTypeId)
        {
            // This filters directly through a subquery in List and bypasses the overridable
            // ListbyParent. It returns the children of parentId under the relation type, from open
            // relations only.
            return this.List(x => context.EventSelfs.Where(f => f.ParentId == parentId && f.TypeId == relationTypeId).Select(f => f.ChildId).Contains(x.Id));
        }

        /// <summary>
        /// Retorna Listra de eventos cerrados por id de relacion padre
        /// </summary>
        /// <param name="parentId">Id de la relacion padre</param>
        /// <param name="relationTypeId">Id del tipo de relacion</param>
        /// <returns>Lista de eventos</returns>
        public List<TEntityType> ListbyClosedParent(int parentId, int relationTypeId)
        {
            return ListbyClosedParent(x => true, f => f.ParentId == parentId && f.TypeId == relationTypeId);
        }

        /// <summary>
        /// Retorna Listra de eventos por id de relacion padre
        /// </summary>
        /// <param name="childId">Id de la relacion padre</param>
        /// <param name="relationTypeId">Id del tipo de relacion</param>
        /// <returns>Lista de eventos</returns>
        public List<TEntityType> ListbyChild(int childId, int relationTypeId)
        {
            // The given id is matched as ChildId in EventSelfs.
            return ListbyChild(x => true, f => f.ChildId == childId && f.TypeId == relationTypeId);
        }

        public List<TEntityType> ListbyChildRules(int childId, int relationTypeId)
        {
            // Returns the parents of childId under the relation type, from EventSelfs only.
            return this.List(x => context.EventSelfs.Where(f => f.ChildId == childId && f.TypeId == relationTypeId).Select(f => f.ParentId).Contains(x.Id));
        }

        public List<TEntityType> ListbyItemRules(int itemId, int relationTypeId)
        {
            // Returns the events that are parents in OpenedEventItems of the given item.
            return this.List(x => context.OpenedEventItems.Where(f => f.ChildId == itemId && f.TypeId == relationTypeId).Select(f => f.ParentId).Contains(x.Id));
        }

        public List<TEntityType> ListbyCIRules(int cIId, int relationTypeId)
        {
            // Returns the events linked as parents to the CI in EventCis, without going through
            // ListbyCI.
            return List(x => context.EventCis.Where(f => f.ChildId == cIId && f.TypeId == relationTypeId).Select(f => f.ParentId).Contains(x.Id));
        }

        /// <summary>
        /// Retorna Listra de eventos por id de relacion padre
        /// </summary>
        /// <param name="childId">Id de la relacion padre</param>
        /// <param name="relationTypeId">Id del tipo de relacion</param>
        /// <returns>Lista de eventos</returns>
        public List<TEntityType> ListbyClosedChild(int childId, int relationTypeId)
        {
            return ListbyClosedChild(x => true, f => f.ChildId == childId && f.TypeId == relationTypeId);
        }

        /// <summary>
        /// Retorna Listra de eventos por id de relacion padre
        /// </summary>
        /// <param name="itemId">Id de la relacion padre</param>
        /// <param name="relationTypeId">Id del tipo de relacion</param>
        /// <returns>Lista de eventos</returns>
        public List<TEntityType> ListbyItem(int itemId, int relationTypeId)
        {
            return ListbyItem(x => true, f => f.ChildId == itemId && f.TypeId == relationTypeId);
        }

        /// <summary>
        /// Retorna Listra de eventos por id de relacion padre
        /// </summary>
        /// <param name="itemId">Id de la relacion padre</param>
        /// <param name="relationTypeId">Id del tipo de relacion</param>
        /// <returns>Lista de eventos</returns>
        public List<TEntityType> ListbyClosedItem(int itemId, int relationTypeId)
        {
            return ListbyClosedItem(x => true, f => f.ChildId == itemId && f.TypeId == relationTypeId);
        }

        /// <summary>
        /// Busqueda de casos con texto que no contengan una relación asociada dentro de un caso
        /// </summary>
        /// <param name="filter">Texto de busqueda</param>
        /// <param name="projectId">Identificador del Id del proyecto</param>
        /// <param name="parentId">Identificador del padre</param>
        /// <param name="relationId">Identificador de la relación</param>
        /// <returns>Lista de casos resultantes</returns>
        public List<TEntityType> SearchnoParent(string filter, int projectId, int parentId, int relationId)
        {
            // Excludes the parent itself and any event already its child under this relation type,
            // and limits results to the project. A null filter adds no text restriction.
            Expression<Func<TEntityType, bool>> expression = x => x.Id != parentId
                && x.ProjectId == projectId
                && !context.EventSelfs.Where(f => f.ParentId == parentId && f.TypeId == relationId).Select(f => f.ChildId).Contains(x.Id);
            return List(expression.And(WhereClause(filter)));
        }

        /// <summary>
        /// Busqueda de casos con texto que no contengan una relación asociada dentro de un caso
        /// </summary>
        /// <param name="filter">Texto de busqueda</param>
        /// <param name="projectId">Identificador del Id del proyecto</param>
        /// <param name="childId">Identificador del hijo</param>
        /// <param name="relationId">Identificador de la relación</param>
        /// <returns>Lista de casos resultantes</returns>
        public List<TEntityType> SearchnoChild(string filter, int projectId, int childId, int relationId)
        {
            // Mirror of SearchnoParent. Excludes the child itself and any event already its parent
            // under this relation type.
            Expression<Func<TEntityType, bool>> expression = x => x.Id != childId
                && x.ProjectId == projectId
                && !context.EventSelfs.Where(f => f.ChildId == childId && f.TypeId == relationId).Select(f => f.ParentId).Contains(x.Id);
            return List(expression.And(WhereClause(filter)));
        }
    }
}
