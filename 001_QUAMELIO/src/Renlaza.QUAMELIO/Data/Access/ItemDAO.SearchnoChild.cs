/*
 * Lists items of one project and type that match the text filter and are not already recorded in
 * ItemOpenedSelfs as a parent of the given child under the given relation.
 */
namespace Renlaza.QUAMELIO.Data.Access
{
    #region Using Directives
    using Renlaza.QUAMELIO.Data.Context;
    using Renlaza.QUAMELIO.Entities;
    using Renlaza.ASMS.Data.Access;
    using Renlaza.ASMS.Entities;
    using System;
    using System.Linq;
    using System.Collections.Generic;
    using System.Data.Entity;
    using System.Linq.Expressions;
    #endregion

    public abstract partial class ItemDAO<TEntityType> : BaseDAO<TEntityType, QUAMELIOContext> where TEntityType : ItemInfo
    {
        public List<TEntityType> SearchnoChild(string filter, int projectId, int childId, int relationId, RenlazaType type)
        {
            Expression<Func<TEntityType, bool>> whereExpression = i => i.ProjectId == projectId && (int)i.Type == (int)type &&
                !context.ItemOpenedSelfs.Where(f => f.ChildId == childId && f.TypeId == relationId).Select(f => f.ParentId).Contains(i.Id);
            // The fixed conditions and WhereClause(filter) are joined with And, so an item must
            // meet both.
            return List(whereExpression.And(WhereClause(filter)));
        }
    }
}
