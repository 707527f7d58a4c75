using Renlaza.ASMS.Data.Access;
using Renlaza.ASMS.Data.Context;
using Renlaza.Common.Entities;

namespace Renlaza.Common.Data.Access
{
    /// <summary>
    /// Acceso a datos de los tableros (<see cref="DashBoardInfo"/>)
    /// </summary>
    public class DashBoardDAO : BaseDAO<DashBoardInfo, BaseContext>
    {
        /// <summary>
        /// Inicializa una nueva instancia de la clase <see cref="DashBoardDAO"/>.
        /// </summary>
        /// <param name="context">Contexto de base de datos</param>
        public DashBoardDAO(BaseContext context) : base(context) { }
    }
}
