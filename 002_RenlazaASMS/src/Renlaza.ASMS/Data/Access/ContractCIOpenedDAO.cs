using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Exceptions;
using Renlaza.Common.Exceptions;
using System.Collections.Generic;
using System.Linq;
using System.Data.Entity;

namespace Renlaza.ASMS.Data.Access
{
    /// <summary>
    /// Rows are built and deleted here by the ContractId and CIId pair alone.
    /// </summary>
    public class ContractCIOpenedDAO : BaseDAO<ContractCIOpenedInfo, BaseContext>
    {

        public ContractCIOpenedDAO(BaseContext context)
            : base(context) { }

        #region Insert


        /// <summary>
        /// Agrega un elemento a la base de datos
        /// </summary>
        /// <param name="contractId">Identificador del contrato</param>
        /// <param name="ciId">Identificador del cmdb</param>
        public void Add(int contractId, int ciId)
        {
            Add(new ContractCIOpenedInfo()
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
            Delete(new ContractCIOpenedInfo() { ContractId = contractId, CIId = ciId });
        }

        /// <summary>
        /// Elimina un registro
        /// </summary>
        /// <param name="ciId">Identificador del item de configuración</param>
        [ExceptionCallHandler()]
        public virtual void DeletebyCI(int ciId)
        {
            // Removes this CI's link to every contract in one SaveChanges. The method is virtual,
            // so a subclass can replace the bulk delete.
            context.ContractCIOpeneds.RemoveRange(context.ContractCIOpeneds.Where(x => x.CIId == ciId));
            context.SaveChanges();
        }

        #endregion
        #region Lists


        /// <summary>
        /// Lista los contratos asociados a un elemento de configuración
        /// </summary>
        /// <param name="ciId">Identificador del item de configuración</param>
        /// <returns>Lista de los contratos fácturados asociados</returns>
        public List<ContractCIOpenedInfo> ListbyCI(int ciId)
        {
            return List(x => x.CIId == ciId);
        }
        #endregion
    }



}
