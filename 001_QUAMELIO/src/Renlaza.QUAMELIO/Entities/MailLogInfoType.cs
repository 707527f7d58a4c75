namespace Renlaza.QUAMELIO.Entities
{
    /// <summary>
    /// Dirección de los correos del registro de correos.
    /// </summary>
    public enum MailLogInfoType
    {
        /// <summary>
        /// Correo recibido.
        /// </summary>
        Inbox = 1,

        /// <summary>
        /// Correo enviado.
        /// </summary>
        Outbox = 2
    }
}
