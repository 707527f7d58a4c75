// Stand-in for Rebex.Mime.Headers.MailAddress (Rebex), over a MimeKit MailboxAddress.
using MimeKit;

namespace Rebex.Mime.Headers
{
    /// <summary>
    /// Direccion de correo.
    /// </summary>
    public class MailAddress
    {
        private readonly MailboxAddress mailbox;

        internal MailAddress(MailboxAddress mailbox)
        {
            this.mailbox = mailbox;
        }

        /// <summary>
        /// Direccion (usuario@dominio).
        /// </summary>
        public string Address => mailbox.Address;

        /// <summary>
        /// Nombre a mostrar, o vacio.
        /// </summary>
        public string DisplayName => mailbox.Name ?? string.Empty;

        /// <summary>
        /// Dominio de la direccion.
        /// </summary>
        public string Host => mailbox.Domain;

        /// <summary>
        /// Usuario de la direccion.
        /// </summary>
        public string User => mailbox.LocalPart;

        /// <summary>
        /// Direccion con el nombre: "Nombre" &lt;usuario@dominio&gt;.
        /// </summary>
        public override string ToString() => mailbox.ToString();
    }
}
