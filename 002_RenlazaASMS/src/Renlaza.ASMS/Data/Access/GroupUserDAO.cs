/*
 * Records users' group membership: Add and Delete wrap a group id and a user id in a new
 * GroupUserInfo and pass it to the inherited BaseDAO method of the same name.
 */
namespace Renlaza.ASMS.Data.Access
{
    using Context;
    using Entities;

    public class GroupUserDAO : BaseDAO<GroupUserInfo, BaseContext>
    {
        public GroupUserDAO(BaseContext context) : base(context)
        {
        }

        public void Add(int groupId, int userId)
        {
            Add(new GroupUserInfo {GroupId = groupId, UserId = userId});
        }

        public void Delete(int groupId, int userId)
        {
            Delete(new GroupUserInfo {GroupId = groupId, UserId = userId});
        }
    }
}
