using Renlaza.QUAMELIO.Data.Context;
using Renlaza.QUAMELIO.Entities;
using Renlaza.ASMS.Data.Access;
using System;
using System.Data.Entity;
using System.Linq.Expressions;
using System.Data.SqlClient;
using Renlaza.Common.Exceptions;
using System.Data.Entity.Core.Objects;

namespace Renlaza.QUAMELIO.Data.Access
{
    /// <summary>
    /// Data access for records that link two items, keeping the relation type, the acting user,
    /// both names and the creation time.
    /// </summary>
    public class ItemSelfDWDAO : BaseDAO<ItemSelfDWInfo, QUAMELIOContext>
    {
        /// <summary>
        /// Constructor of the class ItemSelfDWDAO
        /// </summary>
        /// <param name="context"></param>
        public ItemSelfDWDAO(QUAMELIOContext context) : base(context) { }

        /// <summary>
        /// Mehthod to Add a item selfdw
        /// </summary>
        /// <param name="parentId"></param>
        /// <param name="childId"></param>
        /// <param name="relationId"></param>
        /// <param name="userId"></param>
        /// <param name="userName"></param>
        /// <param name="sourceName"></param>
        /// <param name="targetName"></param>
        /// <param name="created"></param>
        public void Add(int parentId, int childId, int relationId, int userId, string userName, string sourceName, string targetName, DateTime created)
        {
            // Nothing here validates ids or names, so every argument is stored as passed;
            // relationId is stored in TypeId.
            ItemSelfDWInfo itemSelfDW = new ItemSelfDWInfo();

            itemSelfDW.ParentId = parentId;
            itemSelfDW.ChildId = childId;
            itemSelfDW.TypeId = relationId;
            itemSelfDW.UserId = userId;
            itemSelfDW.UserName = userName;
            itemSelfDW.SourceName = sourceName;
            itemSelfDW.TargetName = targetName;
            itemSelfDW.Created = created;

            // Resolves to the base-class Add that takes a single entity, not back to this
            // overload.
            this.Add(itemSelfDW);
        }
    }
}
