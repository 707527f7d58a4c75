using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Entities;
using System.Data.Entity;

namespace Renlaza.ASMS.Data.Access
{
    /// <summary>
    /// Implementacion de DAO para la entidad RoutingExec
    /// </summary>
    public class RoutingExecDAO : BaseDAO<RoutingExecInfo, BaseContext>
    {
        /// <summary>
        /// Only forwards the context; all access for RoutingExecInfo comes from BaseDAO.
        /// </summary>
        public RoutingExecDAO(BaseContext context) : base(context) { }
    }
}
