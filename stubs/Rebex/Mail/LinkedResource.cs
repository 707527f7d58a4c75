// Stand-in for Rebex.Mail.LinkedResource (Rebex): a non-attachment body part (inline image, etc.) of a MimeKit message.
using MimeKit;

namespace Rebex.Mail
{
    /// <summary>
    /// Recurso del cuerpo de un mensaje.
    /// </summary>
    public class LinkedResource : AttachmentBase
    {
        internal LinkedResource(MimeEntity entity) : base(entity)
        {
        }
    }
}
