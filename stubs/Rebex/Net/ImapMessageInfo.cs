// Stand-in for Rebex.Net.ImapMessageInfo (Rebex).
using Rebex.Mime.Headers;

namespace Rebex.Net
{
    /// <summary>
    /// Datos de un mensaje de una carpeta IMAP.
    /// </summary>
    public class ImapMessageInfo
    {
        internal ImapMessageInfo(int sequenceNumber, string uniqueId, MailDateTime receivedDate)
        {
            SequenceNumber = sequenceNumber;
            UniqueId = uniqueId;
            ReceivedDate = receivedDate;
        }

        /// <summary>
        /// Numero de secuencia en la carpeta (desde 1).
        /// </summary>
        public int SequenceNumber { get; }

        /// <summary>
        /// Identificador unico: UIDVALIDITY-UID.
        /// </summary>
        public string UniqueId { get; }

        /// <summary>
        /// Fecha de llegada al buzon (INTERNALDATE).
        /// </summary>
        public MailDateTime ReceivedDate { get; }
    }
}
