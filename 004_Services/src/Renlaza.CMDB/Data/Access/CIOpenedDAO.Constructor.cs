using Renlaza.CMDB.Data.Context;
using Renlaza.CMDB.Entities;

namespace Renlaza.CMDB.Data.Access
{
    /// <summary>
    /// Clase de acceso a datos de los CIs que han sido abiertos por los usuarios
    /// </summary>
    public partial class CIOpenedDAO : CIDAO<CIOpenedInfo>
    {
        /// <summary>
        /// Passes the context to the CIDAO base unchanged; adds no setup.
        /// </summary>
        public CIOpenedDAO(CMDBContext context) : base(context) { }
    }
}
