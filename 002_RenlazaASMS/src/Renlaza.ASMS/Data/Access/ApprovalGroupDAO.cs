using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Entities;

namespace Renlaza.ASMS.Data.Access
{
    /// <summary>
    /// Class ApprovalGroupDAO
    /// The Class ApprovalGroupDAO
    /// </summary>
    public class ApprovalGroupDAO : BaseDAO<ApprovalGroupInfo, BaseContext>
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ApprovalGroupDAO" /> class.
        /// </summary>
        /// <param name="context">Object Context</param>
        public ApprovalGroupDAO(BaseContext context) : base(context)
        {
        }

        #endregion

        #region Methods

        /// <summary>Adds the specified approval identifier.</summary>
        /// <param name="approvalId">The approval identifier.</param>
        /// <param name="groupId">The group identifier.</param>
        public void Add(int approvalId, int groupId)
        {
            // Only ApprovalId and GroupId are set; this pair is the whole link between an approval
            // and a group.
            Add(new ApprovalGroupInfo()
            {
                ApprovalId = approvalId,
                GroupId = groupId
            });
        }

        /// <summary>Deletes the specified approval identifier.</summary>
        /// <param name="approvalId">The approval identifier.</param>
        /// <param name="groupId">The group identifier.</param>
        public void Delete(int approvalId, int groupId)
        {
            // The stub carries only the two identifiers, so the row is matched by that pair
            // without loading it first.
            Delete(new ApprovalGroupInfo()
            {
                ApprovalId = approvalId,
                GroupId = groupId
            });
        }
        #endregion
    }
}
