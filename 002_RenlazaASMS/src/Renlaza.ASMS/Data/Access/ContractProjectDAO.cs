namespace Renlaza.ASMS.Data.Access
{
    using Renlaza.ASMS.Data.Context;
    using Renlaza.ASMS.Entities;

    /// <summary>
    /// Servicios de ContractProject
    /// </summary>
    public class ContractProjectDAO : BaseDAO<ContractProjectInfo, BaseContext>
    {
        public ContractProjectDAO(BaseContext context) : base(context) { }

        /// <summary>
        /// Creacion de ContractProject
        /// </summary>
        /// <param name="contractId">Id Contract</param>
        /// <param name="projectId">Id Project</param>
        public void Add(int contractId, int projectId)
        {
            // The pair is passed on as given. There is no check here that either id exists or that
            // the link is new.
            this.Add(new ContractProjectInfo { ContractId = contractId, ProjectId = projectId });
        }

        /// <summary>
        /// Eliminacion de ContractProject
        /// </summary>
        /// <param name="contractId">Id Contract</param>
        public void Delete(int contractId, int projectId)
        {
            // Only the two ids are set, so the pair alone identifies the link to remove.
            this.Delete(new ContractProjectInfo { ContractId = contractId, ProjectId = projectId });
        }
    }
}
