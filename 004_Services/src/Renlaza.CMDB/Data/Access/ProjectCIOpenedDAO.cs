using Renlaza.ASMS.Data.Access;
using Renlaza.ASMS.Exceptions;
using Renlaza.CMDB.Data.Context;
using Renlaza.CMDB.Entities;
using Renlaza.Common.Exceptions;
using System.Collections.Generic;
using System.Linq;

namespace Renlaza.CMDB.Data.Access
{
    /// <summary>
    /// Clase de acceso a datos del acceso de los proyectos en los CIs abiertos
    /// </summary>
    public class ProjectCIOpenedDAO : BaseDAO<ProjectCIOpenedInfo, CMDBContext>
    {
        /// <summary>
        /// Constructor de la clase
        /// </summary>
        /// <param name="context">Contexto de la recarga del cmdb</param>
        public ProjectCIOpenedDAO(CMDBContext context) : base(context) { }

        /// <summary>
        /// Agrega la relacion entre un CI con un proyecto
        /// </summary>
        /// <param name="ciId">Identificador de CI</param>
        /// <param name="projectId">Identificador de proyecto</param>
        public void Add(int ciId, int projectId)
        {
            // Only the two keys are set. The argument is a ProjectCIOpenedInfo, so this calls the
            // base Add rather than recursing into this overload.
            Add(new ProjectCIOpenedInfo()
            {
                CIId = ciId,
                ProjectId = projectId
            });
        }

        /// <summary>
        /// Elimina la realacion entre el CI y el proyecto
        /// </summary>
        /// <param name="ciId">Identificador del CI</param>
        /// <param name="projectId">Identificador del proyecto</param>
        public void Delete(int ciId, int projectId)
        {
            // A new instance carrying only the CIId and ProjectId pair stands for the stored
            // relation, so the pair must match an existing row for the delete to find it.
            Delete(new ProjectCIOpenedInfo()
            {
                CIId = ciId,
                ProjectId = projectId
            });
        }

        /// <summary>
        /// Elimina las relaciones de un CI con el proyecto
        /// </summary>
        /// <param name="ciId">Identificador del CI</param>
        [ExceptionCallHandler(PolicyType.BusinessPolicy)]
        public void DeletebyCI(int ciId)
        {
            //elimina proyecto(s) del CI
            context.ProjectCIOpeneds.RemoveRange(context.ProjectCIOpeneds.Where(x => x.CIId == ciId));
            // RemoveRange only marks the matching rows for deletion in the context; nothing is
            // removed from the database until this call. When no row has this CIId, nothing is
            // deleted.
            context.SaveChanges();
        }

        /// <summary>
        /// Obtiene la lista de los proyectos de un CI
        /// </summary>
        /// <param name="ciId">Identificador del CI</param>
        /// <returns>Lista de proyectos relacionados con el CI</returns>
        public List<ProjectCIOpenedInfo> ListbyCI(int ciId)
        {
            // Filters on CIId alone, so every project linked to this opened CI is returned.
            return List(x => x.CIId == ciId); ;
        }
    }
}
