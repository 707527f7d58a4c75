using System.Collections.Generic;
using Renlaza.Common.Entities;

namespace Renlaza.Common.Interfaces
{
    /// <summary>
    /// Proveedores de autenticacion
    /// </summary>
    public interface IAuthProvider
    {
        /// <summary>
        /// Lista los proveedores.
        /// </summary>
        /// <returns>Proveedores</returns>
        List<AuthProviderInfo> Get();

        /// <summary>
        /// Obtiene un proveedor.
        /// </summary>
        /// <param name="id">Identificador</param>
        /// <returns>Proveedor</returns>
        AuthProviderInfo Get(int id);

        /// <summary>
        /// Crea un proveedor.
        /// </summary>
        /// <param name="item">Proveedor</param>
        /// <returns>Proveedor creado (con su identificador)</returns>
        AuthProviderInfo Create(AuthProviderInfo item);

        /// <summary>
        /// Actualiza un proveedor.
        /// </summary>
        /// <param name="item">Proveedor</param>
        /// <returns>Proveedor actualizado</returns>
        AuthProviderInfo Update(AuthProviderInfo item);

        /// <summary>
        /// Elimina un proveedor.
        /// </summary>
        /// <param name="id">Identificador</param>
        void Delete(int id);
    }
}
