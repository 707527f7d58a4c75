namespace Renlaza.Common.Entities
{
    /// <summary>
    /// Proveedor de autenticacion
    /// </summary>
    public class AuthProviderInfo
    {
        /// <summary>
        /// Identificador
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Nombre
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Servidor
        /// </summary>
        public string Server { get; set; }

        /// <summary>
        /// Tipo de proveedor
        /// </summary>
        public AuthenticationType AuthType { get; set; }

        /// <summary>
        /// Datos de conexion
        /// </summary>
        public LdapSettingInfo Settings { get; set; }

        /// <summary>
        /// Intentos fallidos permitidos
        /// </summary>
        public int MaxInvalidPasswordAttempt { get; set; }

        /// <summary>
        /// Indica si esta habilitado
        /// </summary>
        public bool Enabled { get; set; }
    }
}
