// Stand-in for Rebex.Mail.Attachment (Rebex): an attachment of a MimeKit message.
using MimeKit;

namespace Rebex.Mail
{
    /// <summary>
    /// Adjunto de un mensaje.
    /// </summary>
    public class Attachment : AttachmentBase
    {
        internal Attachment(MimeEntity entity) : base(entity)
        {
        }
    }
}
