// Stand-in for Rebex.Mail.AttachmentBase (Rebex): a part of a MimeKit message that can be saved to a file.
using System.IO;
using MimeKit;

namespace Rebex.Mail
{
    /// <summary>
    /// Parte del mensaje que se guarda como archivo.
    /// </summary>
    public abstract class AttachmentBase
    {
        private readonly MimeEntity entity;

        internal AttachmentBase(MimeEntity entity)
        {
            this.entity = entity;
        }

        /// <summary>
        /// Nombre del archivo.
        /// </summary>
        public string FileName => entity.ContentDisposition?.FileName ?? entity.ContentType.Name;

        /// <summary>
        /// Guarda el contenido decodificado en un archivo.
        /// </summary>
        public void Save(string path)
        {
            using (FileStream stream = File.Create(path))
            {
                if (entity is MessagePart message)
                    message.Message.WriteTo(stream);
                else
                    ((MimePart)entity).Content.DecodeTo(stream);
            }
        }
    }
}
