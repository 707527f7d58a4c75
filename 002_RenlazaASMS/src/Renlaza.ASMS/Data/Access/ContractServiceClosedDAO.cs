using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Exceptions;
using Renlaza.Common.Exceptions;
using System.Collections.Generic;

namespace Renlaza.ASMS.Data.Access
{
    /// <summary>
    /// Rows are built and deleted here by the ContractId and ServiceId pair alone. No bulk delete
    /// by service exists.
    /// </summary>
    public class ContractServiceClosedDAO : BaseDAO<ContractServiceClosedInfo, BaseContext>
    {
        #region constuctor
        public ContractServiceClosedDAO(BaseContext context)
            : base(context) { }
        #endregion

        #region Insert


        /// <summary>
        /// Agrega un elemento a la base de datos
        /// </summary>
        /// <param name="contractId">Identificador del contrato</param>
        /// <param name="serviceId">Identificador del servicio</param>
        public void Add(int contractId, int serviceId)
        {
            Add(new ContractServiceClosedInfo()
            {
                ContractId = contractId,
                ServiceId = serviceId
            });
        }

        #endregion
        #region Delete


        public void Delete(int contractId, int serviceId)
        {
            // The stub holds only ContractId and ServiceId, so the pair must identify the row.
            Delete(new ContractServiceClosedInfo() { ContractId = contractId, ServiceId = serviceId });
        }


        #endregion
        #region Lists


        /// <summary>
        /// Lista los contratos asociados a un servicio
        /// </summary>
        /// <param name="serviceId">Identificador del servicio</param>
        /// <returns>Lista de los contratos asociados</returns>
        public List<ContractServiceClosedInfo> ListbyService(int serviceId)
        {
            return List(x => x.ServiceId == serviceId);
        }
        #endregion
    }



}
