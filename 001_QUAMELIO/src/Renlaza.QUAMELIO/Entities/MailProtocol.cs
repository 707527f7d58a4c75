namespace Renlaza.QUAMELIO.Entities
{
    /// <summary>
    /// Protocolos de lectura de los buzones de correo.
    /// </summary>
    public enum MailProtocol
    {
        /// <summary>
        /// POP3.
        /// </summary>
        POP3 = 1,

        /// <summary>
        /// IMAP.
        /// </summary>
        IMAP = 2
    }
}
