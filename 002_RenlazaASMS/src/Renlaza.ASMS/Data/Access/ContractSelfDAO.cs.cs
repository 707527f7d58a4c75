namespace Renlaza.ASMS.Data.Access
{
    using Renlaza.ASMS.Data.Context;
    using Renlaza.ASMS.Entities;

    /// <summary>
    /// Class that represents the data aacess layer for the entity ContractSelfInfo
    /// </summary>
    public class ContractSelfDAO : BaseDAO<ContractSelfInfo, BaseContext>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ContractSelfDAO" /> class
        /// </summary>
        /// <param name="context">The Context Base</param>
        public ContractSelfDAO(BaseContext context)
            : base(context)
        {
        }

        /// <summary>
        /// Performs the Add operation
        /// </summary>
        /// <param name="parentId">The parent id value</param>
        /// <param name="childId">The child id value</param>
        public void Add(int parentId, int childId)
        {
            // Builds a record holding only the two ids; every other member keeps its default
            // value.
            this.Add(new ContractSelfInfo
            {
                ParentId = parentId,
                ChildId = childId
            });
        }

        /// <summary>
        /// Performs the Delete operation
        /// </summary>
        /// <param name="parentId">The parent id value</param>
        /// <param name="childId">The child id value</param>
        public void Delete(int parentId, int childId)
        {
            // Passes a fresh instance carrying just the id pair rather than a row read from the
            // context, so nothing else about the link needs loading.
            this.Delete(new ContractSelfInfo
            {
                ParentId = parentId,
                ChildId = childId
            });
        }
    }
}
