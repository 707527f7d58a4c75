using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Exceptions;
using Renlaza.Component.Util;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Linq.Expressions;

namespace Renlaza.ASMS.Data.Access
{
    /// <summary>
    /// Objeto de acceso a datos de los permisos administrativos
    /// </summary>
    public class PermissionDAO : BaseDAO<PermissionInfo, Context.BaseContext>
    {


        /// <summary>
        /// Método de Inicializacion del objeto
        /// </summary>
        public PermissionDAO(BaseContext context) : base(context)
        {

        }

        /// <summary>
        /// Patron para la consulta de los permisos
        /// </summary>
        private Expression<System.Func<PermissionInfo, bool>> WhereClause(string text)
        {
            // The filter must not be null, as Trim is called on it. Surrounding spaces are dropped
            // and the text is uppercased, so " abc " and "ABC" give the same search.
            text = text.Trim().ToUpper();
            if (text.Equals("*"))
            {
                // A lone "*" returns every permission. Any other text is matched, ignoring case,
                // as a substring of Name only, not Description.
                return x => true;
            }
            else

                return x => x.Name.ToUpper().Contains(text);

        }
        /// <summary>
        /// Lista de permisos que no estan relacionados con un rol
        /// </summary>
        /// <param name="filter">Filtro de información</param>
        /// <param name="roleId">Identificador de rol</param>
        /// <returns>Lista de elementos de permiso</returns>
        public List<PermissionInfo> SearchnoRole(string filter, int roleId)
        {
            // Permissions already linked to the role through RolePermissions are excluded. The
            // subquery stays inside the expression, so it is composed into the same query rather
            // than loaded first.
            Expression<System.Func<PermissionInfo, bool>> predicate =
                             x => !context.RolePermissions.Where(s => s.RoleId == roleId).Select(s => s.PermissionId).Contains(x.Id);
            var whereExpres = WhereClause(filter);

            // Results are ordered by Name after both the role condition and the text condition
            // have been applied.
            var query = List(predicate.And(whereExpres)).OrderBy(x => x.Name);

            return query.ToList();
        }

        /// <summary>
        /// Lista de permisos que no estan relacionados con un rol
        /// </summary>
        /// <param name="filter">Filtro de información</param>
        /// <param name="roleId">Identificador de rol</param>
        /// <param name="application">Codigo de aplicacion</param>
        /// <returns>Lista de elementos de permiso</returns>
        public List<PermissionInfo> SearchnoRole(string filter, int roleId, Common.Entities.ApplicationCode application)
        {
            // Same as the overload above, but limited to one application. Both sides are cast to
            // int, so the two enum values are compared by number and must share their numbering.
            Expression<System.Func<PermissionInfo, bool>> predicate =
                             x => (int)x.Application == (int)application && !context.RolePermissions.Where(s => s.RoleId == roleId).Select(s => s.PermissionId).Contains(x.Id);
            var whereExpres = WhereClause(filter);

            var query = List(predicate.And(whereExpres)).OrderBy(x => x.Name);

            return query.ToList();
        }

        /// <summary>
        /// Lista todo los elementos  filtrados por rol
        /// </summary>
        /// <param name="roleId">Identificador de rol</param>
        /// <returns>Lista de elementos Permisos</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:Avoid excessive complexity",
        Justification = "Regla emitida para Dapper por el número de parámetros")]
        public List<PermissionInfo> ListbyRole(int roleId)
        {
            // This is an inner join, so only permissions that have a RolePermissions row for this
            // role come back, ordered by Name. The first ToList runs the query. The PermissionInfo
            // objects are built afterwards in memory, because LINQ to Entities cannot construct a
            // mapped entity type inside a query.
            return (from per in context.Permissions
                    join rol in context.RolePermissions.Where(s => s.RoleId == roleId) on per.Id equals rol.PermissionId
                    orderby per.Name
                    select new
                    {
                        // Audit is stored as a number, and any non-zero value becomes IsAudit
                        // true. Only the fields copied below are set on the result; any other
                        // property keeps its default.
                        fld = per,
                        IsAudit = rol.Audit != 0
                    }).ToList().Select(y => new PermissionInfo
                    {
                        Id = y.fld.Id,
                        Name = y.fld.Name,
                        ParentId = y.fld.ParentId,
                        IsActive = y.fld.IsActive,
                        Application = y.fld.Application,
                        IsAudit = y.IsAudit
                    }).ToList();

        }


        /// <summary>
        /// Lista todo los elementos  filtrados por rol
        /// </summary>
        /// <param name="roleId">Identificador de rol</param>
        /// <param name="application">Código de aplicación</param>
        /// <returns>Lista de elementos Permisos</returns>
        [ExceptionCallHandler]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:Avoid excessive complexity",
        Justification = "Regla emitida para Dapper por el número de parámetros")]
        public virtual List<PermissionInfo> ListbyRole(int roleId, Common.Entities.ApplicationCode application)
        {
            // Like the overload above, with the extra application filter compared by numeric
            // value.
            return (from per in context.Permissions
                    where (int)per.Application == (int)application
                    join rol in context.RolePermissions.Where(s => s.RoleId == roleId) on per.Id equals rol.PermissionId
                    orderby per.Name
                    select new
                    {
                        fld = per,
                        IsAudit = rol.Audit != 0
                    }).ToList().Select(y => new PermissionInfo
                    {
                        Id = y.fld.Id,
                        Name = y.fld.Name,
                        ParentId = y.fld.ParentId,
                        IsActive = y.fld.IsActive,
                        Application = y.fld.Application,
                        IsAudit = y.IsAudit
                    }).ToList();

        }
    }
}
