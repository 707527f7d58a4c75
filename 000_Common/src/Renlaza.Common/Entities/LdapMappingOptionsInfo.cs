namespace Renlaza.Common.Entities
{
    /// <summary>
    /// Opciones de lectura del LDAP
    /// </summary>
    public class LdapMappingOptionsInfo
    {
        /// <summary>
        /// Usuario de conexion
        /// </summary>
        public string LdapUser { get; set; }

        /// <summary>
        /// Contrasena de conexion
        /// </summary>
        public string LdapPassword { get; set; }

        /// <summary>
        /// Filtro de usuarios
        /// </summary>
        public string LdapFilterUser { get; set; }

        /// <summary>
        /// Filtro de grupos
        /// </summary>
        public string LdapFilterGroup { get; set; }

        /// <summary>
        /// Tamano de pagina de las consultas
        /// </summary>
        public int PageSize { get; set; }

        /// <summary>
        /// Indica si se importa la jerarquia de grupos
        /// </summary>
        public bool AddGroupHierarchy { get; set; }
    }
}
