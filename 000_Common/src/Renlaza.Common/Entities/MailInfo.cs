using System.Collections.Generic;

namespace Renlaza.Common.Entities
{
    /// <summary>
    /// Correo a enviar
    /// </summary>
    public class MailInfo
    {
        /// <summary>
        /// Destinatario
        /// </summary>
        public string Receiver { get; set; }

        /// <summary>
        /// Asunto
        /// </summary>
        public string Subject { get; set; }

        /// <summary>
        /// Cuerpo
        /// </summary>
        public string Body { get; set; }

        /// <summary>
        /// Indica si el cuerpo es HTML
        /// </summary>
        public bool IsBodyHTML { get; set; }

        /// <summary>
        /// Categoria del correo
        /// </summary>
        public string Category { get; set; }

        /// <summary>
        /// Encabezados adicionales
        /// </summary>
        public Dictionary<string, string> Headers { get; set; } = new Dictionary<string, string>();

        /// <summary>
        /// Cuenta (servidor) con la que se envia el correo
        /// </summary>
        public MailAccountInfo Server { get; set; }
    }
}
