using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Renlaza.QUAMELIO.Data.Context;
using Renlaza.QUAMELIO.Entities;
using Renlaza.ASMS.Data.Access;
using Renlaza.ASMS.Entities;

namespace Renlaza.QUAMELIO.Data.Access
{
    /// <summary>
    /// Base DAO for service entities. It builds filter expressions that are ANDed together and
    /// handed to the base List.
    /// </summary>
    public class ServiceDAO<TEntityType> : BaseDAO<TEntityType, QUAMELIOContext> where TEntityType : ServiceInfo
    {
        #region Metodos

        /// <summary>
        /// Constructor del serviceDAO
        /// </summary>
        /// <param name="context"></param>
        public ServiceDAO(QUAMELIOContext context)
            : base(context)
        {
        }

        /// <summary>
        /// Define la clausula where utilizando un contains contra los campos de texto
        /// </summary>
        /// <param name="text">texto para realizar la consulta</param>
        /// <returns>expresión generada</returns>
        public Expression<Func<TEntityType, bool>> WhereClause(string text)
        {
            // Null text yields the always-true clause. Whitespace-only text trims to empty and
            // still builds the Contains filter.
            if (text != null)
            {
                // Both sides are upper-cased so the match ignores case whatever the column
                // collation is. Example: " ab " becomes "AB" and matches "Lab".
                text = text.Trim().ToUpper();
                return x => x.Name.ToUpper().Contains(text) || x.Description.ToUpper().Contains(text);
            }
            else
                return x => true;
        }

        /// <summary>
        /// Reemplaza los campos especiales de la expresión por "in TYPE" y "in STAGE"
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public override Expression<Func<TEntityType, bool>> ParsedClause(string text)
        {
            // Se inicializa la respuesta con un true
            Expression<Func<TEntityType, bool>> clause = x => true;
            // Se valida que el campo no esté vacío
            if (!string.IsNullOrWhiteSpace(text))
            {

                // Holds the typed parameter values; entry n must line up with placeholder @n in
                // the rewritten text.
                List<object> values = new List<object>();

                // Each parser numbers its placeholders from values.Count, so both can share one
                // list without index clashes. Example: "Type == 2 and Stage == 1" becomes "Type ==
                // @0 and Stage == @1" with values [(ServiceType)2, (ServiceStage)1].
                text = ParseType(text, values);//Extrae los valores correspondientes a Type
                text = ParseStage(text, values);//Extrae los valores correspondientes a Stage

                //Se le concatena la cláusula
                clause = clause.And(System.Linq.Dynamic.Core.DynamicExpressionParser.ParseLambda<TEntityType, bool>(System.Linq.Dynamic.Core.ParsingConfig.Default, false, text, values.ToArray()));//Parsea el texto único

                //Se realiza la asignación de datos para el campo Stage
                clause = new StageVisitor<TEntityType>(clause.Parameters[0], this.StageClause).Visit(clause) as Expression<Func<TEntityType, bool>>;
            }
            // Null or whitespace text returns the always-true clause. Otherwise the parsed lambda
            // is ANDed on, and the result goes to StageVisitor with the lambda's parameter and
            // StageClause.
            return clause;
        }

        /// <summary>
        /// Define la clausula para el tipo de servcicio
        /// </summary>
        /// <param name="type">tipo</param>
        /// <returns>nueva clausula</returns>
        private Expression<Func<TEntityType, bool>> StageClause(ServiceStage type)
        {
            // La expresión tiene la siguiente forma
            // ("InOperationStage.Behavior == Int32").In(Repositorio.Where(y => y.Behavior== this.Stage.Value )
            return x => context.Status.Where(y => y.Behavior == (int)type).Select(y => y.Id).Contains(x.StateId.Value);
        }

        /// <summary>
        /// Se remplazan los campos virtuales
        /// </summary>
        /// <param name="text">Cadena a evaluar</param>
        /// <param name="values">Lista de valores de la consultas</param>
        /// <returns></returns>
        public string ParseType(string text, List<object> values)
        {
            // The pattern needs exactly one space on each side of "=="; text such as "Type==2" is
            // left as written.
            if (!string.IsNullOrWhiteSpace(text))
            {
                //Asignaciones para el Type
                int pos = values.Count;
                // The matches are computed once on the incoming string, so reassigning text inside
                // the loop does not change what is iterated.
                foreach (System.Text.RegularExpressions.Match match in System.Text.RegularExpressions.Regex.Matches(text, @"Type == \d+"))
                {
                    int x;
                    // TryParse fails only when the digits exceed the int range, for example "Type
                    // == 99999999999"; that occurrence stays literal and adds no value.
                    if (int.TryParse(match.Value.Replace("Type == ", "").Replace("\")", ""), out x))
                    {
                        values.Add((ServiceType)x);// se agrega a la lista de valores
                        // Each value is added as a ServiceType, so the dynamic parser receives an
                        // enum-typed argument instead of a bare integer.
                        text = text.Replace(match.Value, "Type == @" + pos);//se agrega al texto
                        pos++;
                    }
                }
            }
            return text;
        }

        /// <summary>
        /// Se remplazan los campos virtuales
        /// </summary>
        /// <param name="text">Cadena a evaluar</param>
        /// <param name="values">Lista de valores de la consultas</param>
        /// <returns></returns>
        public string ParseStage(string text, List<object> values)
        {
            if (!string.IsNullOrWhiteSpace(text))
            {
                //Asignaciones para el Stage
                int pos = values.Count;
                // Same rewrite as ParseType, for "Stage == n" with ServiceStage values, continuing
                // from whatever ParseType already added.
                foreach (System.Text.RegularExpressions.Match match in System.Text.RegularExpressions.Regex.Matches(text, @"Stage == \d+"))
                {
                    int x;
                    if (int.TryParse(match.Value.Replace("Stage == ", "").Replace("\")", ""), out x))
                    {
                        values.Add((ServiceStage)x);// se agrega a la lista de valores
                        text = text.Replace(match.Value, "Stage == @" + pos);//se agrega al texto
                        pos++;
                    }
                }
            }
            return text;
        }

        /// <summary>
        /// Define la clausula para realizar el filtro de tipo, proyecto, estado y carpeta
        /// </summary>
        /// <param name="projectId">id del proyecto</param>
        /// <param name="type">tipo 1:Servicios 2:Casos</param>
        /// <param name="folderId">id de la carpeta</param>
        /// <param name="stage">etapa</param>
        /// <param name="repository">tipo del repositorio</param>
        /// <returns>nueva clausula</returns>
        public Expression<Func<TEntityType, bool>> GeneralClause(RenlazaType? type = null, int? projectId = null, int? folderId = null, ServiceStage? stage = null, RepositoryType repository = RepositoryType.Open)
        {
            // A single type becomes a one-element array. A null type stays null, so the array
            // overload adds no type filter.
            RenlazaType[] value = null;

            if (type.HasValue)
            {
                value = new[] { type.Value };
            }

            return GeneralClause(value, projectId, folderId, stage, repository);
        }

        /// <summary>
        /// Define la clausula para realizar el filtro de tipo, proyecto, estado y carpeta
        /// </summary>
        /// <param name="projectId">id del proyecto</param>
        /// <param name="types">tipos</param>
        /// <param name="folderId">id de la carpeta</param>
        /// <param name="stage">etapa</param>
        /// <param name="repository">tipo del repositorio</param>
        /// <returns>nueva clausula</returns>
        public virtual Expression<Func<TEntityType, bool>> GeneralClause(RenlazaType[] types = null, int? projectId = null, int? folderId = null, ServiceStage? stage = null, RepositoryType repository = RepositoryType.Open)
        {
            // Starts from true so each optional filter can be ANDed on. With no arguments and the
            // default Open repository, only FinalStatus == 0 remains.
            Expression<Func<TEntityType, bool>> clause = x => true;

            #region filtro de stage

            if (stage.HasValue)
            {
                // ClosedService compares the entity's own Stage. Open maps the stage to the ids of
                // service Status rows whose Behavior equals it. Any other repository accepts
                // either condition.
                if (repository == RepositoryType.ClosedService)
                    clause = clause.And(x => x.Stage == stage);
                else if (repository == RepositoryType.Open)
                    clause = clause.And(x => context.Status.Where(y => y.Behavior == (int)stage.Value && y.Type == RenlazaType.Service).Select(y => y.Id).Contains(x.StateId.Value));
                else
                    clause = clause.And(x => context.Status.Where(y => y.Behavior == (int)stage.Value && y.Type == RenlazaType.Service).Select(y => y.Id).Contains(x.StateId.Value) || x.Stage == stage);
            }

            #endregion
            #region filtro de proyecto

            if (projectId.HasValue)
            {
                clause = clause.And(x => x.ProjectId == projectId.Value);
            }

            #endregion
            #region filtro de tipo

            // An empty array is not null, so the filter is still added, and it then matches no
            // service.
            if (types != null)
            {
                // Service ids come from categories whose CategoryTypes row has one of the
                // requested types. The closed, opened or both category tables are used according
                // to the repository, as for stage.
                if (repository == RepositoryType.ClosedService)
                    clause = clause.And(x => context.CategoriesClosed.Where(z => context.CategoryTypes.Where(c => types.Contains(c.Type.Value)).Select(c => c.CategoryId)
                        .Contains(z.Id)).Select(z => z.ServiceId).Contains(x.Id));
                else if (repository == RepositoryType.Open)
                    clause = clause.And(x => context.CategoriesOpened.Where(z => context.CategoryTypes.Where(c => types.Contains(c.Type.Value)).Select(c => c.CategoryId)
                        .Contains(z.Id)).Select(z => z.ServiceId).Contains(x.Id));
                else
                    clause = clause.And(x => context.CategoriesOpened.Where(z => context.CategoryTypes.Where(c => types.Contains(c.Type.Value)).Select(c => c.CategoryId)
                        .Contains(z.Id)).Select(z => z.ServiceId).Contains(x.Id) || context.CategoriesClosed.Where(z => context.CategoryTypes.Where(c => types.Contains(c.Type.Value))
                        .Select(c => c.CategoryId).Contains(z.Id)).Select(z => z.ServiceId).Contains(x.Id));
            }

            #endregion
            #region filtro de carpetas

            // Only folder entries of type Service count. The folder table is chosen by repository:
            // closed, opened, or either.
            if (folderId.HasValue)
            {
                if (repository == RepositoryType.ClosedService)
                    // La expresión tiene la siguiente forma
                    // ("InReposotory.Where(x => context.FolderItemCloseds.Where(f => f.FolderId == this.FolderId.Value
                    // && f.Type == Service).Select(f => f.ItemId).Contains(x.Id))").In(1,4,3, ...)
                    clause = clause.And(x => context.FolderItemCloseds.Where(f => f.FolderId == folderId.Value
                        && f.Type == RenlazaType.Service).Select(f => f.ItemId).Contains(x.Id));
                else if (repository == RepositoryType.Open)
                    // La expresión tiene la siguiente forma
                    // ("InReposotory.Where(x => context.FolderItemOpeneds.Where(f => f.FolderId == this.FolderId.Value
                    // && f.Type == Service).Select(f => f.ItemId).Contains(x.Id))").In(1,4,3, ...)
                    clause = clause.And(x => context.FolderItemOpeneds.Where(f => f.FolderId == folderId.Value
                        && f.Type == RenlazaType.Service).Select(f => f.ItemId).Contains(x.Id));
                else
                    // La expresión tiene la siguiente forma
                    // ("InReposotory.Where(x => context.FolderItemOpeneds.Where(f => f.FolderId == this.FolderId.Value
                    // && f.Type == Service).Select(f => f.ItemId).Contains(x.Id)) || InReposotory.Where(x => context.FolderItemCloseds.Where(f =>
                    // f.FolderId == this.FolderId.Value && f.Type == Service).Select(f => f.ItemId).Contains(x.Id))").In(1,4,3, ...)
                    clause = clause.And(x => context.FolderItemOpeneds.Where(f => f.FolderId == folderId.Value
                        && f.Type == RenlazaType.Service).Select(f => f.ItemId).Contains(x.Id) || context.FolderItemCloseds.Where(f =>
                        f.FolderId == folderId.Value && f.Type == RenlazaType.Service).Select(f => f.ItemId).Contains(x.Id));
            }
            #endregion

            #region filtro de estado

            // Only Open (FinalStatus 0) and ClosedService (FinalStatus 1) restrict FinalStatus.
            // Any other repository value adds no such filter, so both open and closed rows pass.
            if (repository == RepositoryType.Open)
            {
                clause = clause.And(x => x.FinalStatus == 0);
            }
            else if (repository == RepositoryType.ClosedService)
            {
                clause = clause.And(x => x.FinalStatus == 1);
            }

            #endregion
            return clause;
        }

        #endregion

        #region Listados

        /// <summary>
        /// Lista los servicios según los parámetros
        /// </summary>
        /// <param name="text">Filtro</param>
        /// <param name="filter">criterios de búsqueda</param>
        /// <param name="projectId">id el proyecto asociado</param>
        /// <param name="type">tipo de servicio</param>
        /// <param name="folderId">id de la carpeta</param>
        /// <param name="stage">etapa</param>
        /// <param name="repository">repositorio en el que se realiza la busqueda</param>
        /// <param name="pageinfo">Pageinfo con los parametros de paginacion</param>
        /// <returns></returns>
        public List<TEntityType> List(string text, string filter, int? projectId = null, RenlazaType? type = null, int? folderId = null, ServiceStage? stage = null, RepositoryType repository = RepositoryType.Open, PageInfo pageinfo = null)
        {
            // A call that omits the type argument, or passes a bare null, matches both List
            // overloads and does not compile. Pass a typed value or a cast null.
            return List(ParsedClause(filter)
                .And(WhereClause(text).And(GeneralClause(type, projectId, folderId, stage, repository))), pageinfo, false);
        }

        /// <summary>
        /// Lista los servicios según los parámetros
        /// </summary>
        /// <param name="text">Filtro</param>
        /// <param name="filter">criterios de búsqueda</param>
        /// <param name="projectId">id el proyecto asociado</param>
        /// <param name="types">tipo de servicio</param>
        /// <param name="folderId">id de la carpeta</param>
        /// <param name="stage">etapa</param>
        /// <param name="repository">repositorio en el que se realiza la busqueda</param>
        /// <param name="pageinfo">Pageinfo con los parametros de paginacion</param>
        /// <returns></returns>
        public List<TEntityType> List(string text, string filter, int? projectId = null, RenlazaType[] types = null, int? folderId = null, ServiceStage? stage = null, RepositoryType repository = RepositoryType.Open, PageInfo pageinfo = null)
        {
            return List(ParsedClause(filter)
                .And(WhereClause(text).And(GeneralClause(types, projectId, folderId, stage, repository))), pageinfo, false);
        }

        /// <summary>
        /// Listado de servicios de la captura de nivel de servicios asociados a un servicio padre
        /// </summary>
        /// <param name="serviceId">id del servicio padre</param>
        /// <param name="relationTypeId">tipo de relación</param>
        /// <returns></returns>
        public List<TEntityType> ListbyParent(int serviceId, int relationTypeId)
        {
            // Children of serviceId under relationTypeId in ServiceSelfOpeneds. ListbyChild reads
            // the same table the other way and returns parents.
            return List(x => this.context.ServiceSelfOpeneds.Where(f => f.ParentId == serviceId && f.TypeId == relationTypeId).Select(f => f.ChildId).Contains(x.Id));
        }

        /// <summary>
        /// Listado de servicios cerrados de la captura de nivel de servicios asociados a un servicio padre
        /// </summary>
        /// <param name="serviceId">id del servicio padre</param>
        /// <param name="relationTypeId">tipo de relación</param>
        /// <returns></returns>
        public List<TEntityType> ListbyClosedParent(int serviceId, int relationTypeId)
        {
            // Closed counterpart of ListbyParent, reading ServiceSelfCloseds.
            return List(x => this.context.ServiceSelfCloseds.Where(f => f.ParentId == serviceId && f.TypeId == relationTypeId).Select(f => f.ChildId).Contains(x.Id));
        }

        /// <summary>
        /// Listado de servicios de la captura de nivel de servicios asociados a un servicio hijo
        /// </summary>
        /// <param name="serviceId">id del servicio hijo</param>
        /// <param name="relationTypeId">tipo de relación</param>
        /// <returns></returns>
        public List<TEntityType> ListbyChild(int serviceId, int relationTypeId)
        {
            // Parents of serviceId under relationTypeId, matched on ChildId.
            return List(x => this.context.ServiceSelfOpeneds.Where(f => f.ChildId == serviceId && f.TypeId == relationTypeId).Select(f => f.ParentId).Contains(x.Id));
        }

        /// <summary>
        /// Listado de servicios cerrados de la captura de nivel de servicios asociados a un servicio hijo
        /// </summary>
        /// <param name="serviceId">id del servicio hijo</param>
        /// <param name="relationTypeId">tipo de relación</param>
        /// <returns></returns>
        public List<TEntityType> ListbyClosedChild(int serviceId, int relationTypeId)
        {
            return List(x => this.context.ServiceSelfCloseds.Where(f => f.ChildId == serviceId && f.TypeId == relationTypeId).Select(f => f.ParentId).Contains(x.Id));
        }

        /// <summary>
        /// Listado de servicios de la captura de proceso asociados a un servicio padre
        /// </summary>
        /// <param name="processId">id del proceso</param>
        /// <param name="relationTypeId">tipo de relación</param>
        /// <returns></returns>
        public List<TEntityType> ListbyProcess(int processId, int relationTypeId)
        {
            // The process is matched on ChildId and the service on ParentId, so services come from
            // the parent side of the link.
            return List(x => this.context.ServiceProcessOpeneds.Where(f => f.ChildId == processId && f.TypeId == relationTypeId).Select(f => f.ParentId).Contains(x.Id));
        }

        /// <summary>
        /// Listado de servicios cerrados de la captura de proceso asociados a un servicio padre
        /// </summary>
        /// <param name="processId">id del proceso</param>
        /// <param name="relationTypeId">tipo de relación</param>
        /// <returns></returns>
        public List<TEntityType> ListbyClosedProcess(int processId, int relationTypeId)
        {
            // Closed counterpart of ListbyProcess, reading ServiceProcessCloseds.
            return List(x => this.context.ServiceProcessCloseds.Where(f => f.ChildId == processId && f.TypeId == relationTypeId).Select(f => f.ParentId).Contains(x.Id));
        }

        /// <summary>
        /// Listado de servicios de la captura de carpetas
        /// </summary>
        /// <param name="folderId">id de la carpeta</param>
        /// <returns></returns>
        public List<TEntityType> ListbyFolder(int folderId)
        {
            // Entries of other item types in the same folder are ignored, even when their ItemId
            // equals a service id.
            return List(x => this.context.FolderItemOpeneds.Where(f => f.FolderId == folderId && f.Type == RenlazaType.Service).Select(f => f.ItemId).Contains(x.Id));
        }

        /// <summary>
        /// Listado de servicios cerrados de la captura de carpetas
        /// </summary>
        /// <param name="folderId">id de la carpeta</param>
        /// <returns></returns>
        public List<TEntityType> ListbyClosedFolder(int folderId)
        {
            // Closed counterpart of ListbyFolder, reading FolderItemCloseds.
            return List(x => this.context.FolderItemCloseds.Where(f => f.FolderId == folderId && f.Type == RenlazaType.Service).Select(f => f.ItemId).Contains(x.Id));
        }

        #endregion
    }
}
