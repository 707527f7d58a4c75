using Renlaza.ASMS.Data.Access;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Exceptions;
using Renlaza.CMDB.Data.Context;
using Renlaza.CMDB.Entities;
using System.Collections.Generic;
using System.Linq;

namespace Renlaza.CMDB.Data.Access
{
    /// <summary>
    /// <see cref="CIOpenedInfo"/>
    /// </summary>
    public partial class CIOpenedDAO : CIDAO<CIOpenedInfo>
    {
        #region Public methods 

        /// <summary>
        /// Listar todos
        /// </summary>
        /// <returns>Lista de CIs con todas sus propiedades precargadas, ordenada por nombre</returns>
        /// <param name="filter">filtro personalizado para la busqueda</param> 
        [ExceptionCallHandler(Common.Exceptions.PolicyType.BusinessPolicy)]
        public override List<CIOpenedInfo> List(System.Linq.Expressions.Expression<System.Func<CIOpenedInfo, bool>> filter = null)
        {
            // A null filter is replaced by an always-true predicate, so every opened CI is listed.
            if (filter == null)
                filter = x => true;

            // Every method that goes through this overload returns its CIs ordered by Name, sorted
            // after the inner List call has produced its result.
            return List(context.CIOpeneds.Where(filter)).OrderBy(x => x.Name).ToList();
        }

        /// <summary>
        /// Lista los CIs abiertos por soporte
        /// </summary>
        /// <param name="supportId">Id del soporte</param>
        /// <returns>Lista de CIs</returns>
        public List<CIOpenedInfo> ListbySupport(int supportId)
        {
            // supportId is compared with ContractId in ContractCIOpeneds.
            return List(x => context.ContractCIOpeneds.Where(s => s.ContractId == supportId).Select(s => s.CIId).Contains(x.Id));
        }

        /// <summary>
        /// Lista los CIs abiertos por Auditoria
        /// </summary>
        /// <param name="auditId">Id del Auditoria</param>
        /// <param name="type">tipo</param>
        /// <returns>Lista de CIs</returns>
        public List<CIOpenedInfo> ListbyAudit(int auditId, RenlazaType type)
        {
            // Type is compared as int on both sides. Only CIs linked to auditId in CIAudits are
            // returned.
            return List(x => (int) x.Type == (int) type && context.CIAudits.Where(s => s.AuditId == auditId).Select(s => s.CIId).Contains(x.Id));
        }

        /// <summary>
        /// Recupera una lista de CIs abiertos del proyecto que no estan en la carpeta
        /// </summary>
        /// <param name="filter">filtro</param>
        /// <param name="projectId">proyecto</param>
        /// <param name="folderId">carpeta</param>
        /// <param name="type">tipo</param>
        /// <returns>lista de CIs</returns>
        public List<CIOpenedInfo> SearchnoFolder(string filter, int projectId, int folderId, RenlazaType type)
        {
            // A folder entry excludes a CI only when its Type is CIAttribute, so a folder entry of
            // another type with the same ItemId does not hide the CI.
            System.Linq.Expressions.Expression<System.Func<CIOpenedInfo, bool>> c = x => (int) x.Type == (int) type && context.ProjectCIOpeneds.Where(z => z.ProjectId == projectId).Select(z => z.CIId).Contains(x.Id) && context.FolderItemOpeneds.Where(f => f.FolderId == folderId && (int)f.Type == (int)RenlazaType.CIAttribute).Select(f => f.ItemId).Contains(x.Id) == false;
            return List(c.And(WhereClause(filter)));
        }
        #endregion
    }
}
