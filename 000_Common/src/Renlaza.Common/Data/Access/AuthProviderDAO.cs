using Renlaza.ASMS.Data.Access;
using Renlaza.ASMS.Data.Context;
using Renlaza.Common.Entities;

namespace Renlaza.Common.Data.Access
{
    /// <summary>
    /// Acceso a datos de los proveedores de autenticacion (<see cref="AuthProviderInfo"/>)
    /// </summary>
    public class AuthProviderDAO : BaseDAO<AuthProviderInfo, BaseContext>
    {
        /// <summary>
        /// Inicializa una nueva instancia de la clase <see cref="AuthProviderDAO"/>.
        /// </summary>
        /// <param name="context">Contexto de base de datos</param>
        public AuthProviderDAO(BaseContext context) : base(context) { }
    }
}
