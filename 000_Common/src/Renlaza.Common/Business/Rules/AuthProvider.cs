using System;
using System.Collections.Generic;
using Renlaza.Common.Data.Access;
using Renlaza.Common.Entities;
using Renlaza.Common.Interfaces;

namespace Renlaza.Common.Business.Rules
{
    /// <summary>
    /// Proveedores de autenticacion de la suite (tabla AFW_AUTH_PROVIDERS), p. ej. los servidores LDAP.
    /// </summary>
    public class AuthProvider : IAuthProvider
    {
        private readonly Lazy<AuthProviderDAO> lazyModuleProvider;

        private AuthProviderDAO moduleProvider => lazyModuleProvider.Value;

        /// <summary>
        /// Inicializa una nueva instancia de la clase <see cref="AuthProvider"/>.
        /// </summary>
        /// <param name="_lazyModuleProvider">Acceso a los proveedores</param>
        public AuthProvider(Lazy<AuthProviderDAO> _lazyModuleProvider)
        {
            lazyModuleProvider = _lazyModuleProvider;
        }

        /// <inheritdoc />
        public List<AuthProviderInfo> Get()
        {
            return moduleProvider.List();
        }

        /// <inheritdoc />
        public AuthProviderInfo Get(int id)
        {
            return moduleProvider.GetObject(id);
        }

        /// <inheritdoc />
        public AuthProviderInfo Create(AuthProviderInfo item)
        {
            moduleProvider.Add(item);
            return item;
        }

        /// <inheritdoc />
        public AuthProviderInfo Update(AuthProviderInfo item)
        {
            moduleProvider.Update(item);
            return item;
        }

        /// <inheritdoc />
        public void Delete(int id)
        {
            moduleProvider.Delete(id);
        }
    }
}
