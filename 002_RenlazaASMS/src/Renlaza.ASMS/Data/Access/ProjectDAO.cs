using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Exceptions;
using Renlaza.Common.Exceptions;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace Renlaza.ASMS.Data.Access
{
    public class ProjectDAO : BaseDAO<ProjectInfo, BaseContext>
    {
        /// <summary>
        /// Constructor de la clase
        /// </summary>
        public ProjectDAO(BaseContext context) : base(context)
        {
        }

        /// <summary>
        /// Obtiene un proyecto
        /// </summary>
        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public virtual ProjectInfo GetObject(int id)
        {
            return (from pr in context.Projects
                    join usr in context.Users on pr.UserId equals usr.Id
                    select new
                    {
                        pr.Id,
                        pr.Name,
                        pr.Active,
                        pr.Description,
                        pr.UserId,
                        UserName = usr.Name
                    }).Where(pr => pr.Id == id).ToList().Select(y => new ProjectInfo
                    {
                        Id = y.Id,
                        Name = y.Name,
                        Active = y.Active,
                        Description = y.Description,
                        UserId = y.UserId,
                        UserName = y.UserName,
                    }).FirstOrDefault();
        }

        /// <summary>
        /// Realiza consulta
        /// </summary>
        /// <param name="filter"></param>
        public override List<ProjectInfo> List(Expression<System.Func<ProjectInfo, bool>> filter = null)
        {
            // Sorting by name happens in memory, after the base query has returned its rows.
            return base.List(filter).OrderBy(x => x.Name).ToList();
        }

        /// <summary>
        /// Obtiene todos los proyectos
        /// </summary>
        public List<ProjectInfo> List(bool onlyActive)
        {
            Expression<System.Func<ProjectInfo, bool>> whereClausule = x => true;

            if (onlyActive)
            {
                // Active is a numeric flag, and only the value 1 counts as active.
                whereClausule = whereClausule.And(x => x.Active == 1);
            }
            return List(whereClausule);
        }

        /// <summary>
        /// Genera la condicion where de busqueda de proyectos por texto
        /// </summary>
        /// <param name="text">Texto a buscar en nombre o descripcion</param>
        private Expression<System.Func<ProjectInfo, bool>> WhereClause(string text)
        {
            // A null text throws here, before any query is built.
            text = text.Trim().ToUpper();

            // Both sides are upper-cased, so the match ignores case. For example, "  web " becomes
            // "WEB" and matches a project named "Website".
            return x => x.Name.ToUpper().Contains(text) || x.Description.ToUpper().Contains(text);
        }

        /// <summary>
        /// Generar where clause general para el query
        /// </summary>
        /// <param name="onlyActive">Devuelve los proyectos activos</param>
        /// <param name="userId">Identificador del usuario</param>
        /// <returns>Expression con where clause</returns>
        private Expression<System.Func<ProjectInfo, bool>> GeneralClause(
           bool onlyActive,
           int? userId = null,
           RenlazaType? type = null)
        {
            // The filter starts as always true, so with no options it returns every project.
            Expression<System.Func<ProjectInfo, bool>> whereClausule = x => true;

            if (onlyActive)
            {
                whereClausule = whereClausule.And(x => x.Active == 1);
            }

            // Membership is checked through a ProjectUsers subquery, so a user linked to a project
            // several times still yields that project once. With neither userId nor type, no
            // membership condition is added.
            if (userId != null && type != null)
            {

                Expression<System.Func<ProjectInfo, bool>> actualWhereClausule = whereClausule;
                whereClausule = actualWhereClausule.And(x => (from s in context.ProjectUsers
                                                              where s.UserId == userId
                                                              && s.Type == type
                                                              select s.ProjectId).Contains(x.Id));

            }
            else if (userId != null)
            {
                Expression<System.Func<ProjectInfo, bool>> actualWhereClausule = whereClausule;
                whereClausule = actualWhereClausule.And(x => (from s in context.ProjectUsers
                                                              where s.UserId == userId
                                                              select s.ProjectId).Contains(x.Id));
            }
            else if (userId == null && type != null)
            {
                Expression<System.Func<ProjectInfo, bool>> actualWhereClausule = whereClausule;
                whereClausule = actualWhereClausule.And(x => (from s in context.ProjectUsers
                                                              where s.Type == type
                                                              select s.ProjectId).Contains(x.Id));
            }

            return whereClausule;
        }

        /// <summary>
        /// Consulta el proyecto por nombre
        /// </summary>
        /// <param name="text">Consulta a realizar</param>
        /// <param name="filter">Condicion where de la consulta</param>
        public List<ProjectInfo> Search(string text, Expression<System.Func<ProjectInfo, bool>> filter = null)
        {
            if (filter != null)
            {
                // The text condition is always applied, and the caller's filter narrows it
                // further.
                return List(WhereClause(text).And(filter));
            }
            else
            {
                return List(WhereClause(text));
            }
        }

        /// <summary>
        /// Consulta el proyecto por nombre
        /// </summary>
        /// <param name="text">Consulta a realizar</param>
        /// <param name="onlyActive">Devuelve los proyectos activos</param>
        public List<ProjectInfo> Search(string text, bool onlyActive)
        {
            Expression<System.Func<ProjectInfo, bool>> whereClausule = x => true;

            if (onlyActive)
            {
                whereClausule = whereClausule.And(x => x.Active == 1);
            }
            return Search(text, whereClausule);
        }

        /// <summary>
        /// Consulta los proyectos asociados a un usuario
        /// </summary>
        /// <param name="userId">Identificador del usuario</param>
        /// <param name="onlyActive">Devuelve los proyectos activos</param>
        /// <param name="type">Tipo de asociacion del usuario</param>
        public List<ProjectInfo> LisbyUser(int userId, bool onlyActive, RenlazaType? type)
        {
            // A null type accepts every association type for the user.
            return List(GeneralClause(onlyActive, userId, type));
        }
    }
}
