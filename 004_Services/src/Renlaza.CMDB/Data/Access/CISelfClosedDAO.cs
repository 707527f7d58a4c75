using Renlaza.ASMS.Data.Access;
using Renlaza.CMDB.Data.Context;
using Renlaza.CMDB.Entities;

namespace Renlaza.CMDB.Data.Access
{
    /// <summary>
    /// Proporciona los métodos de acceso a datos para la gestión de auto relaciones con los CIs.
    /// </summary>
    public class CISelfClosedDAO : RelationDAO<CISelfClosedInfo, CMDBContext>
    {
        /// <summary>
        /// Constructor de la clase.
        /// </summary>
        /// <param name="context">Contexto de la recarga.CMDB</param>
        public CISelfClosedDAO(CMDBContext context) : base(context) { }
    }
}
