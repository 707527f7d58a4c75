using Renlaza.ASMS.Data.Context;
using Renlaza.Common.Entities;

namespace Renlaza.ASMS.Data.Access
{
    /// <summary>
    /// Acceso a datos de las alarmas (<see cref="AlertInfo"/>)
    /// </summary>
    public class AlertDAO : BaseDAO<AlertInfo, BaseContext>
    {
        /// <summary>
        /// Inicializa una nueva instancia de la clase <see cref="AlertDAO"/>.
        /// </summary>
        /// <param name="context">Contexto de base de datos</param>
        public AlertDAO(BaseContext context) : base(context) { }
    }
}
