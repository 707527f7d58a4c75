namespace Renlaza.ASMS.Data.Access
{
    using System.Collections.Generic;
    using Renlaza.ASMS.Data.Context;
    using Renlaza.ASMS.Entities;

    /// <summary>
    /// Servicios de ContractServiceOpened
    /// </summary>
    public class ContractServiceOpenedDAO : BaseDAO<ContractServiceOpenedInfo, BaseContext>
    {
        public ContractServiceOpenedDAO(BaseContext context) : base(context) { }

        /// <summary>
        /// Creacion de ContractServiceOpened
        /// </summary>
        /// <param name="contractId">Id Contract</param>
        /// <param name="serviceId">Id Service</param>
        public void Add(int contractId, int serviceId)
        {
            // There is no check here that either id exists or that the pair is not already linked.
            this.Add(new ContractServiceOpenedInfo { ContractId = contractId, ServiceId = serviceId });
        }

        /// <summary>
        /// Eliminacion de ContractServiceOpened
        /// </summary>
        /// <param name="contractId">Id Contract</param>
        public void Delete(int contractId, int serviceId)
        {
            // The instance carries only the two ids, and every other member keeps its default.
            this.Delete(new ContractServiceOpenedInfo { ContractId = contractId, ServiceId = serviceId });
        }

        /// <summary>
        /// Metodo para obtener los Contract por Service.
        /// </summary>
        /// <param name="serviceId">Id del service</param>
        /// <returns>Listado de Contract</returns>
        public List<ContractServiceOpenedInfo> ListbyService(int serviceId)
        {
            // Matches on the service id alone, so it returns links from every contract to this
            // service, one entry per link row.
            return this.List(x => x.ServiceId == serviceId);
        }
    }
}
