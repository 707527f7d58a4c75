using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Entities;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Renlaza.ASMS.Exceptions;

namespace Renlaza.ASMS.Data.Access
{
    /// <summary>
    /// Clase CostCenterDAO
    /// </summary>
    public class CostCenterDAO : BaseDAO<CostCenterInfo, BaseContext>
    {
        /// <summary>
        /// Constructor CostCenterDAO.
        /// </summary>
        /// <param name="context">Contexto de base de datos</param>
        public CostCenterDAO(BaseContext context) : base(context)
        {
        }

        /// <summary>
        /// Obtiene centros de costo ordenados por código
        /// </summary>
        /// <param name="filter">Filtro</param>
        /// <returns>Lista de <seealso cref="CostCenterInfo"/></returns>
        public override List<CostCenterInfo> List(Expression<System.Func<CostCenterInfo, bool>> filter = null)
        {
            // base.List already returns a materialized list, so the ordering by Code runs in
            // memory after the filter. Every overload that goes through here comes back sorted by
            // Code.
            return base.List(filter).OrderBy(x => x.Code).ToList();
        }
        /// <summary>
        /// Obtiene centros de costo hijos
        /// </summary>
        /// <param name="parentId">Id del padre</param>
        /// <returns>Lista de <seealso cref="CostCenterInfo"/></returns>
        public List<CostCenterInfo> ListChildren(int parentId)
        {
            // Passing a lambda selects the expression overload of List, not the CostCenterType
            // one, so the result is still sorted by Code.
            return List(x => x.ParentId == parentId);
        }
        
        /// <summary>
        /// Obtiene listado de centros de costo por tipo
        /// </summary>
        /// <param name="type">tipo de centro de costo</param>
        /// <returns>listado de centros de costo por tipo</returns>
        public List<CostCenterInfo> List(CostCenterType type = CostCenterType.Cost)
        {
            return List(x => x.Type == type);
        }

        /// <summary>
        /// Consulta centros de costo por proyecto y tipo
        /// </summary>
        /// <param name="type">tipo de centro de costo</param>
        /// <param name="projectId">identificador del proyecto</param>
        /// <returns>lista de centros de costo referenciados a un proyecto</returns>
        public List<CostCenterInfo> ListbyProject(int projectId, CostCenterType type)
        {
            // Project membership lives only in CostCenterProjects. The subquery is translated to
            // SQL with the outer filter, so a cost center linked to the project more than once
            // still appears once.
            return List(x => x.Type == type && context.CostCenterProjects.Where(y => y.ProjectId == projectId).Select(y => y.CostcenterId).Contains(x.Id));
        }
        
        /// <summary>
        /// Consulta centros de costo por proyecto
        /// </summary>
        /// <param name="projectId">identificador del proyecto</param>
        /// <returns>lista de centros de costo referenciados a un proyecto</returns>
        public List<CostCenterInfo> ListbyProject(int projectId)
        {
            return List(x =>context.CostCenterProjects.Where(y => y.ProjectId == projectId).Select(y => y.CostcenterId).Contains(x.Id));
        }

        /// <summary>
        /// Borrar un centro de costo de base de datos
        /// </summary>
        /// <param name="id">Identificador del centro de costo</param>
        public void Delete(int id)
        {
            // Only Id is set on the stub handed to the base Delete.
            Delete(new CostCenterInfo { Id = id });
        }
        
        /// <summary>
        /// Obtiene centro de costo por código
        /// </summary>
        /// <param name="code">código del centro de costo</param>
        /// <param name="projectId">identificador del proyecto</param>
        /// <returns>centro de costo</returns>
        [ExceptionCallHandler(Common.Exceptions.PolicyType.DataAccess)]
        public CostCenterInfo GetbyCode(string code, int projectId)
        {
            // This queries CostCenters directly, so no Code ordering applies. It returns null when
            // no cost center of the project has the code; if several share it, which one comes
            // back is not fixed.
            return context.CostCenters.FirstOrDefault(x => x.Code == code && context.CostCenterProjects.Where(y => y.ProjectId == projectId).Select(y => y.CostcenterId).Contains(x.Id));
        }

        /// <summary>
        /// Busca listado de centros de costo por texto
        /// </summary>
        /// <param name="filter">texto</param>
        /// <param name="projectId">identificador del proyecto</param>
        /// <param name="type">tipo de centro de costo</param>
        /// <returns>listado de centros de costo que cumplen con la condición</returns>
        public List<CostCenterInfo> Search(string filter,int projectId, CostCenterType type = CostCenterType.Cost)
        {
            // Both the text match and the type and project condition must hold. A null filter
            // throws in WhereClause before any query runs.
            return List(WhereClause(filter).And(x =>x.Type == type && context.CostCenterProjects.Where(y => y.ProjectId == projectId).Select(y => y.CostcenterId).Contains(x.Id)));
        }

        /// <summary>
        /// Busca listado de centros de costo por texto
        /// </summary>
        /// <param name="filter">texto</param>
        /// <param name="projectId">identificador del proyecto</param>
        /// <param name="type">tipo de centro de costo</param>
        /// <returns>listado de centros de costo que cumplen con la condición</returns>
        internal List<CostCenterInfo> SearchbyProject(string filter, int projectId, CostCenterType type = CostCenterType.Cost)
        {
            return List(WhereClause(filter).And(x => x.Type == type && context.CostCenterProjects.Where(y => y.ProjectId == projectId).Select(y => y.CostcenterId).Contains(x.Id)));
        }

        /// <summary>
        /// Expresión dinámica para filtrar por campos del objeto centro de costo
        /// </summary>
        /// <param name="text">Texto por el cual filtrar</param>
        /// <returns>Centro de costo, si cumple con la condición para filtrar</returns>
        private Expression<System.Func<CostCenterInfo, bool>> WhereClause(string text)
        {
            // Upper-casing both the search text and the columns makes the match case-insensitive
            // whatever the column collation. text must not be null, and whitespace-only text trims
            // to empty, which matches every non-null name or description.
            text = text.Trim().ToUpper();
            return (x => x.Name.ToUpper().Contains(text) || x.Description.ToUpper().Contains(text));
        }


        /// <summary>
        /// Obtiene listado de centros de costo filtrado
        /// </summary>
        /// <param name="filter">filtro del listado</param>
        /// <returns>listado de centros de costo</returns>
        public List<CostCenterInfo> Search(string filter)
        {
            return List(WhereClause(filter));
        }

        /// <summary>
        /// Busca listado de centros de costo por texto
        /// </summary>
        /// <param name="filter">texto</param>
        /// <param name="projectId">identificador del proyecto</param>
        /// <param name="type">tipo de centro de costo</param>
        /// <returns>listado de centros de costo que cumplen con la condición</returns>
        public List<CostCenterInfo> SearchnoProject(string filter, int projectId, CostCenterType type = CostCenterType.Cost)
        {
            // This is the negated membership: cost centers of the given type not yet linked to the
            // project.
            return List(WhereClause(filter).And(x =>x.Type == type && !context.CostCenterProjects.Where(y => y.ProjectId == projectId).Select(y => y.CostcenterId).Contains(x.Id)));
        }
    }
}
