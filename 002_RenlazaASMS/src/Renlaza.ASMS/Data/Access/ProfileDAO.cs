using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Entities;
using System.Collections.Generic;
using System.Linq;

namespace Renlaza.ASMS.Data.Access
{
    /// <summary>
    ///  Base de datos de perfil de usuario
    /// </summary>
    public class ProfileDAO : BaseDAO<ProfileInfo, BaseContext>
    {
        /// <summary>
        /// Constructor de clase 
        /// </summary>
        /// <param name="context">Contexto base de datos</param>
        public ProfileDAO(BaseContext context) : base(context) { }

        /// <summary>
        /// Eliminar entidad por identificador 
        /// </summary>
        /// <param name="id">Identificador de entidad</param>
        public void Delete(int id)
        {
            Delete(new ProfileInfo { Id = id });
        }

        /// <summary>
        /// Listar entidades de acuerdo al filtro
        /// </summary>
        /// <param name="filter">Filtro de la consulta</param>
        /// <returns>Lista de <see cref="ProfileInfo"/></returns>
        public override List<ProfileInfo> List(System.Linq.Expressions.Expression<System.Func<ProfileInfo, bool>> filter = null)
        {
            // Results are ordered by Name after the base query has been filtered.
            return base.List(filter).OrderBy(x => x.Name).ToList();
        }

        /// <summary>
        /// Buscar entidades de acuerdo al filtro
        /// </summary>
        /// <param name="filter">Filtro de la consulta</param>
        /// <returns>Lista de <see cref="ProfileInfo"/></returns>
        public List<ProfileInfo> Search(string filter)
        {
            return List(WhereClause(filter));
        }

        /// <summary>
        /// Where clause
        /// </summary>
        /// <param name="text">Filtro</param>
        /// <returns>Clausula Where</returns>
        private System.Linq.Expressions.Expression<System.Func<ProfileInfo, bool>> WhereClause(string text)
        {
            // The filter must not be null. Matching is a case-insensitive substring test on Name
            // or Description, and "*" is not treated as a wildcard.
            text = text.Trim().ToUpper();

            System.Linq.Expressions.Expression<System.Func<ProfileInfo, bool>> expr =
                (x) => x.Name.ToUpper().Contains(text) ||
                       x.Description.ToUpper().Contains(text);

            return expr;
        }

        /// <summary>
        /// Obtiene perfil de un usuario en un proyecto especifico
        /// </summary>
        /// <param name="userId">Id del usuario</param>
        /// <param name="projectId">Id del proyecto</param>
        /// <returns>Perfil del usuario</returns>
        public ProfileInfo GetbyUser(int userId, int projectId)
        {
            // Looks up the ProfileId held on the user's ProjectUsers row for this project,
            // counting only rows of type Specialist. Returns null when the user has no such row.
            // If more than one profile matches, the one returned is not defined, as there is no
            // ordering.
            return context.Profiles.FirstOrDefault(x => context.ProjectUsers
                                                     .Where(y => y.UserId == userId &&
                                                            y.ProjectId == projectId &&
                                                            y.Type == RenlazaType.Specialist)
                                                     .Select(y => y.ProfileId)
                                                     .Contains(x.Id));
        }

        /// <summary>
        /// Obtiene perfil de un grupo en un proyecto especifico
        /// </summary>
        /// <param name="groupId">Id del usuario</param>
        /// <param name="projectId">Id del proyecto</param>
        /// <returns>Perfil del usuario</returns>
        public ProfileInfo GetbyGroup(int groupId, int projectId)
        {
            // Same lookup for a group, through ProjectGroups rows of type Group. Returns null when
            // the group has no profile in the project.
            return context.Profiles.FirstOrDefault(x => context.ProjectGroups
                                                        .Where(y => y.GroupId == groupId &&
                                                               y.ProjectId == projectId &&
                                                               y.Type == RenlazaType.Group)
                                                        .Select(y => y.ProfileId)
                                                        .Contains(x.Id));
        }


    }
}
