using Renlaza.ASMS.Data.Access;
using Renlaza.ASMS.Data.Context;
using Renlaza.Common.Entities;

namespace Renlaza.Common.Data.Access
{
    /// <summary>
    /// Acceso a datos de las programaciones (<see cref="ScheduleInfo"/>)
    /// </summary>
    public class ScheduleDAO : BaseDAO<ScheduleInfo, BaseContext>
    {
        /// <summary>
        /// Inicializa una nueva instancia de la clase <see cref="ScheduleDAO"/>.
        /// </summary>
        /// <param name="context">Contexto de base de datos</param>
        public ScheduleDAO(BaseContext context) : base(context) { }
    }
}
