using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Renlaza.ASMS.Entities;
using Renlaza.CMDB.Entities;

namespace Renlaza.CMDB.Data.Access
{
    /// <summary>
    /// Clase CIOpenedDAO
    /// </summary>
    public partial class CIOpenedDAO : CIDAO<CIOpenedInfo>
    {
        /// <summary>
        /// Metodo de busqueda de CI definidos en reglas de auditorias
        /// </summary>
        /// <param name="filter"></param>
        /// <param name="projectId"></param>
        /// <param name="auditId"></param>
        /// <param name="type"></param>
        /// <returns>Lista de CI</returns>
        public List<CIOpenedInfo> SearchnoAudit(string filter, int projectId, int auditId, RenlazaType type)
        {
            // Candidates are CIs of the given type that belong to the project and are not yet in
            // the audit. The text condition from WhereClause is AND-ed on.
            Expression<Func<CIOpenedInfo, bool>> condition = x => (int)x.Type == (int)type && context.ProjectCIOpeneds.Where(z => z.ProjectId == projectId).Select(z => z.CIId).Contains(x.Id) && !context.CIAudits.Where(f => f.AuditId == auditId).Select(f => f.CIId).Contains(x.Id);
            return List(condition.And(WhereClause(filter)));
        }

        /// <summary>
        /// De busqueda de CI definidos en reglas de articulos relaciones
        /// </summary>
        /// <param name="filter"></param>
        /// <param name="projectId"></param>
        /// <param name="articleId"></param>
        /// <param name="relationId"></param>
        /// <param name="type"></param>
        /// <returns>Lista de CI</returns>
        public List<CIOpenedInfo> SearchnoArticle(string filter, int projectId, int articleId, int relationId, RenlazaType type)
        {
            // Excludes CIs already linked to the article through relationId, using the same
            // ParentId/ChildId orientation as ListbyArticleRules. Within the project and type, the
            // two results do not overlap.
            Expression<Func<CIOpenedInfo, bool>> condition = x => (int)x.Type == (int)type && context.ProjectCIOpeneds.Where(z => z.ProjectId == projectId).Select(z => z.CIId).Contains(x.Id) &&
                                   !context.ArticleCIOpeneds.Where(f => f.ChildId == articleId && f.TypeId == relationId).Select(f => f.ParentId).Contains(x.Id);
            return List(condition.And(WhereClause(filter)));
        }

        /// <summary>
        /// De busqueda de CI que no pertenecen a un proyecto
        /// </summary>
        /// <param name="filter"></param>
        /// <param name="projectId"></param>
        /// <param name="type"></param>
        /// <returns>Lista de CI</returns>
        public List<CIOpenedInfo> SearchnoProject(string filter, int projectId, RenlazaType type)
        {
            // No project membership is required here, only absence from projectId, so CIs from any
            // other project or from none can match.
            Expression<Func<CIOpenedInfo, bool>> condition = x => (int)x.Type == (int)type &&
                                   !context.ProjectCIOpeneds.Where(z => z.ProjectId == projectId).Select(z => z.CIId).Contains(x.Id);
            return List(condition.And(WhereClause(filter)));
        }
    }
}
