// Stand-in for Rebex.Mail.MailMessage (Rebex); a read view of a MimeKit MimeMessage.
using System.Collections.Generic;
using System.Linq;
using MimeKit;
using MimeKit.Utils;
using Rebex.Mime.Headers;

namespace Rebex.Mail
{
    /// <summary>
    /// Mensaje de correo recibido.
    /// </summary>
    public class MailMessage
    {
        internal MailMessage(MimeMessage message)
        {
            Subject = message.Subject;
            MessageId = message.MessageId == null ? null : new MessageId(message.MessageId);
            string inReplyTo = message.Headers[HeaderId.InReplyTo];
            InReplyTo = inReplyTo == null ? new List<MessageId>() : MimeUtils.EnumerateReferences(inReplyTo).Select(x => new MessageId(x)).ToList();
            From = new MailAddressCollection(message.From.Mailboxes);
            To = new MailAddressCollection(message.To.Mailboxes);
            CC = new MailAddressCollection(message.Cc.Mailboxes);
            Date = new MailDateTime(message.Date);
            Header received = message.Headers.FirstOrDefault(x => x.Id == HeaderId.Received);
            if (received != null && DateUtils.TryParse(received.Value.Substring(received.Value.LastIndexOf(';') + 1), out var receivedDate))
                ReceivedDate = new MailDateTime(receivedDate);
            Priority = (MailPriority)message.XPriority;
            BodyHtml = message.HtmlBody ?? string.Empty;
            BodyText = message.TextBody ?? string.Empty;
            Attachments = message.Attachments.Select(x => new Attachment(x)).ToList();
            Resources = message.BodyParts.Where(x => !x.IsAttachment && !(x is TextPart)).Select(x => new LinkedResource(x)).ToList();
        }

        /// <summary>
        /// Asunto.
        /// </summary>
        public string Subject { get; }

        /// <summary>
        /// Identificador del mensaje (Message-ID); null si no tiene.
        /// </summary>
        public MessageId MessageId { get; }

        /// <summary>
        /// Identificadores de los mensajes a los que responde (In-Reply-To).
        /// </summary>
        public List<MessageId> InReplyTo { get; }

        /// <summary>
        /// Remitentes.
        /// </summary>
        public MailAddressCollection From { get; }

        /// <summary>
        /// Destinatarios.
        /// </summary>
        public MailAddressCollection To { get; }

        /// <summary>
        /// Destinatarios en copia.
        /// </summary>
        public MailAddressCollection CC { get; }

        /// <summary>
        /// Fecha de envio (Date).
        /// </summary>
        public MailDateTime Date { get; }

        /// <summary>
        /// Fecha de recepcion del ultimo Received; null si no tiene.
        /// </summary>
        public MailDateTime ReceivedDate { get; }

        /// <summary>
        /// Prioridad (X-Priority).
        /// </summary>
        public MailPriority Priority { get; }

        /// <summary>
        /// Cuerpo HTML, o vacio.
        /// </summary>
        public string BodyHtml { get; }

        /// <summary>
        /// Cuerpo de texto, o vacio.
        /// </summary>
        public string BodyText { get; }

        /// <summary>
        /// Adjuntos.
        /// </summary>
        public List<Attachment> Attachments { get; }

        /// <summary>
        /// Recursos del cuerpo que no son adjuntos (imagenes en linea, etc.).
        /// </summary>
        public List<LinkedResource> Resources { get; }

        /// <summary>
        /// Identificador del mensaje en el buzon, lo pone quien lo descarga.
        /// </summary>
        public string EnvelopeId { get; set; }
    }
}
