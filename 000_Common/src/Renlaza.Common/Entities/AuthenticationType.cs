namespace Renlaza.Common.Entities
{
    /// <summary>
    /// Tipo de proveedor de autenticacion
    /// </summary>
    public enum AuthenticationType
    {
        /// <summary>
        /// Directorio LDAP
        /// </summary>
        LDAP
    }
}
