using Renlaza.ASMS.Data.Access;
using Renlaza.ASMS.Data.Context;
using Renlaza.Common.Entities;

namespace Renlaza.Common.Data.Access
{
    /// <summary>
    /// Acceso a datos de los reportes (<see cref="ReportInfo"/>)
    /// </summary>
    public class ReportDAO : BaseDAO<ReportInfo, BaseContext>
    {
        /// <summary>
        /// Inicializa una nueva instancia de la clase <see cref="ReportDAO"/>.
        /// </summary>
        /// <param name="context">Contexto de base de datos</param>
        public ReportDAO(BaseContext context) : base(context) { }
    }
}
