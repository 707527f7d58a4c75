/*
 * Builds one CISelfDWInfo row for a relation between a parent and a child CI, holding the acting
 * user and both endpoint names, and passes it to the base class's Add.
 */
namespace Renlaza.CMDB.Data.Access
{
    using Renlaza.ASMS.Data.Access;
    using Renlaza.CMDB.Data.Context;
    using Renlaza.CMDB.Entities;
    using System;

    public class CISelfDWDAO : BaseDAO<CISelfDWInfo, CMDBContext>
    {
        #region Public functions

        public CISelfDWDAO(CMDBContext context) : base(context){}

        #endregion
        #region Add

        /// <summary>
        /// The relationId argument is stored as TypeId, and the created timestamp is kept exactly
        /// as the caller supplies it.
        /// </summary>
        public void Add(int parentId, int childId, int relationId,int userId,string userName,string sourceName,string targetName,DateTime created)
        {
            var item = new CISelfDWInfo
            {
                ParentId = parentId,
                ChildId  = childId,
                TypeId = relationId,
                                   UserId = userId,
                    UserName = userName,
                    SourceName = sourceName,
                    TargetName = targetName,
                    Created = created
            };
            base.Add(item);
        }

        #endregion
    }
}
