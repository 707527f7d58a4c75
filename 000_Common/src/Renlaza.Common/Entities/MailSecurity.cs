namespace Renlaza.Common.Entities
{
    /// <summary>
    /// Seguridad de la conexion con el servidor de correo
    /// </summary>
    public enum MailSecurity
    {
        /// <summary>
        /// Sin cifrado
        /// </summary>
        None = 0,
        /// <summary>
        /// TLS desde el inicio de la conexion
        /// </summary>
        Implicit = 1,
        /// <summary>
        /// TLS negociado (STARTTLS)
        /// </summary>
        Explicit = 2
    }
}
