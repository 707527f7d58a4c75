// Stand-in for Rebex.Net.TlsParameters (Rebex). MailKit checks the server certificate against the host name given to Connect; callers set CommonName to that same name.
namespace Rebex.Net
{
    /// <summary>
    /// Parametros TLS.
    /// </summary>
    public class TlsParameters
    {
        /// <summary>
        /// Nombre esperado en el certificado del servidor.
        /// </summary>
        public string CommonName { get; set; }
    }
}
