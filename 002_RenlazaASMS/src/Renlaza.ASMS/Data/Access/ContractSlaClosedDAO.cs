using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Entities;
using Renlaza.Common.Exceptions;
using System.Collections.Generic;

namespace Renlaza.ASMS.Data.Access
{
    /// <summary>
    /// Rows are built and deleted here by the ContractId and SlaId pair alone.
    /// </summary>
    public class ContractSlaClosedDAO : BaseDAO<ContractSlaClosedInfo, BaseContext>
    {

        public ContractSlaClosedDAO(BaseContext context)
            : base(context) { }

        #region Insert


        /// <summary>
        /// Agrega un elemento a la base de datos
        /// </summary>
        /// <param name="contractId">Identificador del contrato</param>
        /// <param name="slaId">Identificador del sla</param>
        public void Add(int contractId, int slaId)
        {
            Add(new ContractSlaClosedInfo()
            {
                ContractId = contractId,
                SlaId = slaId
            });
        }

        #endregion
        #region Delete


        public void Delete(int contractId, int slaId)
        {
            // The stub holds only ContractId and SlaId, so the pair must identify the row.
            Delete(new ContractSlaClosedInfo() { ContractId = contractId, SlaId = slaId });
        }

        #endregion
        #region Lists


        /// <summary>
        /// Lista los contratos asociados a un sla
        /// </summary>
        /// <param name="slaId">Identificador del sla</param>
        /// <returns>Lista de los contratos fácturados asociados</returns>
        public List<ContractSlaClosedInfo> ListbySla(int slaId)
        {
            // Returns every contract link for the sla, or an empty list when none exist.
            return List(x => x.SlaId == slaId);
        }
        #endregion
    }

}
