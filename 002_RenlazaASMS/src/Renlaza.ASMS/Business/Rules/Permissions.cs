namespace Renlaza.ASMS.Business.Rules
{
    using System;
    using System.Collections.Generic;
    using System.Security.Permissions;

    using Renlaza.ASMS.Data.Access;
    using Renlaza.ASMS.Data.Context;
    using Renlaza.ASMS.Exceptions;
    using Renlaza.ASMS.Interfaces;
    using Entities;
    using Common.Entities;
    
    /// <summary>
    /// Clase necesaria para la administración de los permisos en la aplicación
    /// </summary>
    public class Permissions : IPermission
    {
        /// <summary>
        /// contexto de bd para la lógica de negocio
        /// </summary>
        private readonly BaseContext context;

        /// <summary>
        /// lazy de acceso a datos para la lógica de negocio de permisos
        /// </summary>
        private readonly Lazy<PermissionDAO> lazymodulePermission;

        /// <summary>
        /// Inicializa una instancia de la clase <see cref="Permissions"/>.
        /// </summary>
        /// <param name="_context">contexto de datos a usar para el acceso</param>
        /// <param name="_lazymodulePermission">lazy de acceso a datos para la lógica de negocio de permisos</param>
        public Permissions(BaseContext _context, Lazy<PermissionDAO> _lazymodulePermission)
        {
            context = _context;
            lazymodulePermission = _lazymodulePermission;
        }

        /// <summary>
        /// Propiedad instancia de acceso a datos derivada del lazy
        /// </summary>
        private PermissionDAO modulePermission
        {
            get
            {
                // The DAO is created by the first call that needs it and reused by every later
                // call on this instance.
                return lazymodulePermission.Value;
            }
        }

        /// <summary>
        /// Busca los permisos para un role
        /// </summary>
        /// <param name="filter">Filtro de busqueda que se le aplicara a la lista del por permiso al role</param>
        /// <param name="roleId">Id de role</param>
        /// <returns>Lista de permisos de un role</returns>
        [ExceptionCallHandler]
        public List<PermissionInfo> SearchnoRole(string filter, int roleId)
        {
            // This only forwards to the DAO, so the meaning of the filter and the role lies there.
            // This overload passes no application code.
            return modulePermission.SearchnoRole(filter, roleId);
        }

        /// <summary>
        /// Busca los permisos para un role
        /// </summary>
        /// <param name="filter">Filtro de busqueda que se le aplicara a la lista del por permiso al role</param>
        /// <param name="roleId">Id de role</param>
        /// <param name="application">Id de aplicacion</param>
        /// <returns>Lista de permisos de un role</returns>
        [ExceptionCallHandler]
        public List<PermissionInfo> SearchnoRole(string filter, int roleId, ApplicationCode application)
        {
            // Same search as the overload above, with the application code passed through to the
            // DAO as given.
            return modulePermission.SearchnoRole(filter, roleId, application);
        }

        /// <summary>
        /// Lista los Permisos asignados por una id de role
        /// </summary>
        /// <param name="roleId">the role id.</param>
        /// <returns>lista de Permisos asignados por una id de role</returns>
        [ExceptionCallHandler]
        public List<PermissionInfo> ListbyRole(int roleId)
        {
            // Forwards the role id alone. The overload below also passes an application code.
            return modulePermission.ListbyRole(roleId);
        }

        /// <summary>
        /// Lista los Permisos asignados por una id de role
        /// </summary>
        /// <param name="roleId">the role id.</param>
        /// <returns>lista de Permisos asignados por una id de role</returns>
        [ExceptionCallHandler]
        public List<PermissionInfo> ListbyRole(int roleId, ApplicationCode application)
        {
            // Same listing as above, with the application code passed through to the DAO.
            return modulePermission.ListbyRole(roleId, application);
        }
        
    }

}
