/*
 * Builds a query predicate over opened services from optional filters, each non-null filter ANDed
 * onto an always-true start, with stage, category and folder matched through subqueries on the
 * context's tables.
 */
using Renlaza.QUAMELIO.Data.Context;
using Renlaza.QUAMELIO.Entities;
using System;
using System.Linq;
using Renlaza.ASMS.Entities;
using System.Linq.Expressions;

namespace Renlaza.QUAMELIO.Data.Access
{
    public partial class ServiceOpenedDAO : ServiceDAO<ServiceOpenedInfo>
    {
        public override Expression<Func<ServiceOpenedInfo, bool>> GeneralClause(
            RenlazaType[] types = null,
            int? projectId = default(int?),
            int? folderId = default(int?),
            ServiceStage? stage = default(ServiceStage?),
            RepositoryType repository = RepositoryType.Primary)
        {
            // Starting from true means that with no filters set, every row passes.
            Expression<Func<ServiceOpenedInfo, bool>> expresion = x => true;

            // The stage is matched through the ids of service statuses whose Behavior equals the
            // stage's integer value.
            if (stage.HasValue)
                expresion = expresion.And(x => (from y in this.context.Status where y.Behavior == ((int)stage.Value) && y.Type == RenlazaType.Service select y.Id).Contains(x.StateId.Value));

            if (projectId != null)
                expresion = expresion.And(x => x.ProjectId == projectId.Value);

            // A service passes if one of its opened categories has a category type in types, so an
            // empty array matches nothing.
            if (types != null)
                expresion = expresion.And(x => (from z in this.context.CategoriesOpened where (from z1 in this.context.CategoryTypes where types.Contains(z1.Type.Value) select z1.CategoryId).Contains(z.Id) select z.ServiceId).Contains(x.Id));

            // Only folder items of type Service in the given folder count.
            if (folderId != null)
                expresion = expresion.And(x => (from f in this.context.FolderItemOpeneds where f.FolderId == folderId.Value && f.Type == RenlazaType.Service select f.ItemId).Contains(x.Id));

            return expresion;
        }
    }
}
