/*
 * Builds a relation record from separate values and passes it to the inherited entity Add of the
 * generic base data-access class, which works against the self-service context.
 */
using System;
using Renlaza.ASS.Data.Context;
using Renlaza.ASMS.Data.Access;
using Renlaza.ASS.Entities;

namespace Renlaza.ASS.Data.Access
{
    /// <summary>
    /// Clase acceso a datos de relaciones en BD self-service
    /// </summary>
    public class ArticleSelfDWDAO : BaseDAO<ArticleSelfDWInfo, ASSContext>
    {
        public ArticleSelfDWDAO(ASSContext context) : base(context) { }
        public void Add(int parentId, int childId, int relationId, int userId, string userName, string sourceName, string targetName, DateTime created)
        {
            ArticleSelfDWInfo relation = new ArticleSelfDWInfo();
            relation.ParentId = parentId;
            relation.ChildId = childId;
            // relationId is stored in TypeId, since the entity has no field with a matching name.
            relation.TypeId = relationId;
            relation.UserId = userId;
            relation.UserName = userName;
            relation.SourceName = sourceName;
            relation.TargetName = targetName;
            relation.Created = created;
            // This resolves to the base Add overload that takes the entity, not to this method, so
            // it does not recurse.
            this.Add(relation);
        }
    }
}
