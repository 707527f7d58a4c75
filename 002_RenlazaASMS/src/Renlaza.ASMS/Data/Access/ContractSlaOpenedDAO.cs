namespace Renlaza.ASMS.Data.Access
{
    using System.Collections.Generic;
    using Renlaza.ASMS.Data.Context;
    using Renlaza.ASMS.Entities;

    /// <summary>
    /// Servicios de ContractSlaOpened
    /// </summary>
    public class ContractSlaOpenedDAO : BaseDAO<ContractSlaOpenedInfo, BaseContext>
    {
        public ContractSlaOpenedDAO(BaseContext context) : base(context) { }

        /// <summary>
        /// Creacion de ContractSlaOpened
        /// </summary>
        /// <param name="contractId">Id Contract</param>
        /// <param name="slaId">Id SLA</param>
        public void Add(int contractId, int slaId)
        {
            // Both ids are passed on unchecked, so duplicates and unknown ids reach the base Add.
            this.Add(new ContractSlaOpenedInfo { ContractId = contractId, SlaId = slaId });
        }

        /// <summary>
        /// Eliminacion de ContractSlaOpened
        /// </summary>
        /// <param name="contractId">Id Contract</param>
        public void Delete(int contractId, int slaId)
        {
            // Only the two ids are set, and other members keep their defaults.
            this.Delete(new ContractSlaOpenedInfo { ContractId = contractId, SlaId = slaId });
        }

        /// <summary>
        /// Metodo para obtener los Contract por SLA.
        /// </summary>
        /// <param name="slaId">Id del SLA</param>
        /// <returns>Listado de Contract</returns>
        public List<ContractSlaOpenedInfo> ListbySla(int slaId)
        {
            // Matches on the SLA id alone, so it returns links from every contract to this SLA.
            return this.List(x => x.SlaId == slaId);
        }
    }
}
