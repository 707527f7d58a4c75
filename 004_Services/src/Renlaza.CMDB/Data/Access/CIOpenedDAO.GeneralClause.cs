/*
 * Builds a filter predicate over opened CI records by AND-ing one condition per non-null filter
 * array onto an always-true seed. A null array adds nothing, while an empty one matches no record.
 */
using Renlaza.ASMS.Entities;
using Renlaza.CMDB.Entities;
using System;
using System.Linq;
using System.Linq.Expressions;

namespace Renlaza.CMDB.Data.Access
{
    /// <inheritdoc />
    public partial class CIOpenedDAO : CIDAO<CIOpenedInfo>
    {
        /// <inheritdoc/>
        public override Expression<Func<CIOpenedInfo, bool>> GeneralClause(int[] projectIds = null, int[] folderIds = null, int[] categoryIds = null, RenlazaType[] types = null, RepositoryType repository = RepositoryType.Standard)
        {
            // With no filters given, this seed lets every record match.
            Expression<Func<CIOpenedInfo, bool>> result = x => true;

            if (projectIds != null)
                result = result.And(x => this.context.ProjectCIOpeneds.Where(z => projectIds.Contains(z.ProjectId.Value)).Select(z => z.CIId).Contains(x.Id));

            if (categoryIds != null)
                result = result.And(x => categoryIds.Contains(x.CategoryId.Value));
            
            // Folder links count only when their type is CI or RepositorySpace.
            if (folderIds != null)
                result = result.And(x => this.context.FolderItemOpeneds.Where(f => folderIds.Contains(f.FolderId) && (f.Type == RenlazaType.CI || f.Type == RenlazaType.RepositorySpace)).Select(f => f.ItemId).Contains(x.Id));

            if (types != null)
                result = result.And(x => types.Contains(x.Type));

            return result;
        }
    }
}
