using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Renlaza.ASMS.Data.Access;
using Renlaza.ASMS.Entities;
using Renlaza.CMDB.Data.Context;
using Renlaza.CMDB.Entities;

namespace Renlaza.CMDB.Data.Access
{
    /// <summary>
    /// Operaciones de CIOpened
    /// </summary>
    /// <creationDate>Martes 10/02/2018 11:51:10 a.m</creationDate>
    public partial class CIOpenedDAO : CIDAO<CIOpenedInfo>
    {

        /// <summary>
        /// Busqueda de relaciones de un proyecto bidireccional, donde las relaciones no pueden tener a childId como padres
        /// </summary>
        /// <param name="filter"></param>
        /// <param name="projectId"></param>
        /// <param name="parentId"></param>
        /// <param name="relationId"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public List<CIOpenedInfo> SearchnoParent(string filter, int projectId, int parentId, int relationId, RenlazaType type)
        {
            // The local is named context, so this.context is required to reach the data context;
            // without it the lambda would refer to the expression itself. Candidates must be of
            // the given type, belong to the project, differ from parentId, and not already be
            // children of parentId under relationId.
            Expression<Func<CIOpenedInfo, bool>> context = x =>
               x.Id != parentId &&
               x.Type == type &&
               this.context.ProjectCIOpeneds.Where(z => z.ProjectId == projectId).Select(z => z.CIId).Contains(x.Id) &&
               !this.context.CISelfOpeneds.Where(f => f.ParentId == parentId && f.TypeId == relationId).Select(f => f.ChildId).Contains(x.Id);

            // Both predicates must hold.
            return List(context.And(WhereClause(filter)));
        }

        /// <summary>
        /// Busqueda de relaciones de un proyecto bidireccional, donde las relaciones no pueden tener a parentId como hijos
        /// </summary>
        /// <param name="filter"></param>
        /// <param name="projectId"></param>
        /// <param name="childId"></param>
        /// <param name="relationId"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public List<CIOpenedInfo> SearchnoChild(string filter, int projectId, int childId, int relationId, RenlazaType type)
        {
            // Mirror of SearchnoParent: excludes childId itself and CIs already parents of childId
            // under relationId.
            Expression<Func<CIOpenedInfo, bool>> context = x =>
               x.Id != childId &&
               x.Type == type &&
               this.context.ProjectCIOpeneds.Where(z => z.ProjectId == projectId).Select(z => z.CIId).Contains(x.Id) &&
               !this.context.CISelfOpeneds.Where(f => f.ChildId == childId && f.TypeId == relationId).Select(f => f.ParentId).Contains(x.Id);

            return List(context.And(WhereClause(filter)));
        }
    }
}
