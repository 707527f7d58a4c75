using Renlaza.ASMS.Data.Access;
using Renlaza.ASMS.Data.Context;
using Renlaza.Common.Entities;

namespace Renlaza.Common.Data.Access
{
    /// <summary>
    /// Acceso a datos de la auditoria de acciones de los usuarios (<see cref="UserAuditInfo"/>)
    /// </summary>
    public class UserAuditDAO : BaseDAO<UserAuditInfo, BaseContext>
    {
        /// <summary>
        /// Inicializa una nueva instancia de la clase <see cref="UserAuditDAO"/>.
        /// </summary>
        /// <param name="context">Contexto de base de datos</param>
        public UserAuditDAO(BaseContext context) : base(context) { }
    }
}
