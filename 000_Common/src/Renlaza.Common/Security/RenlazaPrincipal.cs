using System.Collections.Generic;
using System.Security.Principal;
using System.Threading;
using Renlaza.Common.Entities;
using Renlaza.Common.Util;

namespace Renlaza.Common.Security
{
    /// <summary>
    /// Usuario de Renlaza con sus permisos; los permisos hacen de roles
    /// (p. ej. PrincipalPermission con Role = "Routings.Add").
    /// </summary>
    public class RenlazaPrincipal : IPrincipal
    {
        /// <summary>
        /// Inicializa una nueva instancia de la clase <see cref="RenlazaPrincipal"/>.
        /// </summary>
        /// <param name="identity">Identidad</param>
        /// <param name="permissions">Permisos del usuario</param>
        public RenlazaPrincipal(RenlazaIdentity identity, List<PermissionAppInfo> permissions)
        {
            this.RenlazaIdentity = identity;
            this.Permissions = permissions;
        }

        /// <summary>
        /// Usuario del hilo actual (null si el hilo no tiene un usuario de Renlaza)
        /// </summary>
        public static RenlazaPrincipal Current
        {
            get { return Thread.CurrentPrincipal as RenlazaPrincipal; }
        }

        /// <summary>
        /// Identidad
        /// </summary>
        public RenlazaIdentity RenlazaIdentity { get; private set; }

        /// <summary>
        /// Identidad
        /// </summary>
        public IIdentity Identity
        {
            get { return this.RenlazaIdentity; }
        }

        /// <summary>
        /// Permisos del usuario
        /// </summary>
        public List<PermissionAppInfo> Permissions { get; private set; }

        /// <summary>
        /// Indica si el usuario tiene un permiso.
        /// </summary>
        /// <param name="permission">Nombre del permiso</param>
        /// <returns>True si lo tiene</returns>
        public bool HasPermission(string permission)
        {
            return this.Permissions != null && this.Permissions.Exists(x => x.Name == permission);
        }

        /// <summary>
        /// Indica si el usuario tiene un rol (un permiso con ese nombre).
        /// </summary>
        /// <param name="role">Rol</param>
        /// <returns>True si lo tiene</returns>
        public bool IsInRole(string role)
        {
            return this.HasPermission(role);
        }
    }
}
