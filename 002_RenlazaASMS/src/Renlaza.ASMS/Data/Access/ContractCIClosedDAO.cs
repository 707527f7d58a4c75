using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Exceptions;
using Renlaza.Common.Exceptions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Entity;

namespace Renlaza.ASMS.Data.Access
{
    /// <summary>
    /// Rows are built and deleted here by the ContractId and CIId pair alone. No other key is set.
    /// </summary>
    public class ContractCIClosedDAO : BaseDAO<ContractCIClosedInfo, BaseContext>
    {
        #region constuctor

        public ContractCIClosedDAO(BaseContext context)
            : base(context) { }
        #endregion

        #region Insert


        /// <summary>
        /// Agrega un elemento a la base de datos
        /// </summary>
        /// <param name="contractId">Identificador del contrato</param>
        /// <param name="ciId">Identificador del cmdb</param>
        public void Add(int contractId, int ciId)
        {
            Add(new ContractCIClosedInfo()
            {
                ContractId = contractId,
                CIId = ciId
            });
        }

        #endregion
        #region Delete


        public void Delete(int contractId, int ciId)
        {
            // The stub holds only ContractId and CIId, so the pair must identify the row.
            Delete(new ContractCIClosedInfo() { ContractId = contractId, CIId = ciId });
        }

        /// <summary>
        /// Elimina un registro
        /// </summary>
        /// <param name="ciId">Identificador del item de configuración</param>
        public void DeletebyCI(int ciId)
        {
            try
            {
                // Removes this CI's link to every contract, not just one.
                context.ContractCICloseds.RemoveRange(context.ContractCICloseds.Where(x => x.CIId == ciId));
                context.SaveChanges();
            }
            catch (System.Exception e)
            {
                // Failures go to ExceptionHandler.HandleException with the default PolicyType, not
                // through the ExceptionCallHandler attribute. Whether the caller still sees the
                // exception depends on that handler.
                ExceptionHandler.HandleException(e, default(PolicyType), true);
            }

        }

        #endregion
        #region Lists


        /// <summary>
        /// Lista los contratos asociados a un elemento de configuración
        /// </summary>
        /// <param name="ciId">Identificador del item de configuración</param>
        /// <returns>Lista de los contratos fácturados asociados</returns>
        public List<ContractCIClosedInfo> ListbyCI(int ciId)
        {
            return List(x => x.CIId == ciId);
        }
        #endregion
    }



}
