using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Entities;
using System;

namespace Renlaza.ASMS.Data.Access
{
    /// <summary>
    /// Class ArticleCIDWDAO
    /// </summary>
    /// <seealso cref="Renlaza.ASMS.Data.Access.BaseDAO{Renlaza.ASMS.Entities.ArticleCIDWInfo, BaseContext}" />
    public class ArticleCIDWDAO : BaseDAO<ArticleCIDWInfo, BaseContext>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ArticleCIDWDAO"/> class.
        /// </summary>
        /// <param name="context">The context.</param>
        public ArticleCIDWDAO(BaseContext context) : base(context)
        {
        }

        /// <summary>
        /// Adds the specified parent identifier.
        /// </summary>
        /// <param name="parentId">The parent identifier.</param>
        /// <param name="childId">The child identifier.</param>
        /// <param name="relationId">The relation identifier.</param>
        /// <param name="userId">The user identifier.</param>
        /// <param name="userName">Name of the user.</param>
        /// <param name="sourceName">Name of the source.</param>
        /// <param name="targetName">Name of the target.</param>
        /// <param name="created">The created.</param>
        public void Add(int parentId, int childId, int relationId, int userId, string userName, string sourceName, string targetName, DateTime created)
        {
            // relationId is stored in TypeId. No id or name is checked here, so zero ids and null
            // names go into the entity unchanged.
            ArticleCIDWInfo model = new ArticleCIDWInfo
            {
                ParentId = parentId,
                ChildId = childId,
                TypeId = relationId,
                UserId = userId,
                UserName = userName,
                SourceName = sourceName,
                TargetName = targetName,
                Created = created
            };

            // This calls the base overload that takes the entity. Whether that call saves at once
            // is decided by the base class, not here.
            Add(model);
        }
    }
}
