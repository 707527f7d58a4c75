// Stand-in for Rebex.Mime.Headers.MailAddressCollection (Rebex).
using System.Collections.Generic;
using System.Linq;
using MimeKit;

namespace Rebex.Mime.Headers
{
    /// <summary>
    /// Lista de direcciones de correo.
    /// </summary>
    public class MailAddressCollection : List<MailAddress>
    {
        internal MailAddressCollection(IEnumerable<MailboxAddress> mailboxes) : base(mailboxes.Select(x => new MailAddress(x)))
        {
        }

        /// <summary>
        /// Direcciones separadas por comas.
        /// </summary>
        public override string ToString() => string.Join(", ", this);
    }
}
