using Renlaza.ASMS.Data.Access;
using Renlaza.ASMS.Exceptions;
using Renlaza.CMDB.Data.Context;
using Renlaza.CMDB.Entities;
using Renlaza.Common.Exceptions;
using System.Collections.Generic;

namespace Renlaza.CMDB.Data.Access
{
    /// <summary>
    /// Clase de acceso a datos del acceso de los proyectos en los CIs cerrados
    /// </summary>
    public class ProjectCIClosedDAO : BaseDAO<ProjectCIClosedInfo, CMDBContext>
    {
        /// <summary>
        /// Constructor de la clase
        /// </summary>
        /// <param name="context">Contexto de la recarga del cmdb</param>
        public ProjectCIClosedDAO(CMDBContext context) : base(context) { }

        /// <summary>
        /// Obtiene la lista de los proyectos de un CI
        /// </summary>
        /// <param name="ciId">Identificador del CI</param>
        /// <returns>Lista de proyectos relacionados con el CI</returns>
        public List<ProjectCIClosedInfo> ListbyCI(int ciId)
        {
            // Filters on CIId alone, so each project linked to this closed CI is returned, one
            // entry per stored relation row; projects of other CIs never appear here.
            return List(x => x.CIId == ciId);
        }
    }
}
