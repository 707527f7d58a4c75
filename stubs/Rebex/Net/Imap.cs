// Stand-in for Rebex.Net.Imap (Rebex IMAP client); the work is done by MailKit's ImapClient.
using System;
using System.Collections.Generic;
using System.Linq;
using MailKit;
using MailKit.Net.Imap;
using Rebex.Mail;
using Rebex.Mime.Headers;

namespace Rebex.Net
{
    /// <summary>
    /// Cliente IMAP.
    /// </summary>
    public class Imap : IDisposable
    {
        private readonly ImapClient client = new ImapClient();
        private IMailFolder folder;

        /// <summary>
        /// Indica si hay conexion con el servidor.
        /// </summary>
        public bool IsConnected => client.IsConnected;

        /// <summary>
        /// Carpeta seleccionada.
        /// </summary>
        public ImapFolder CurrentFolder => new ImapFolder(folder.FullName, folder.Count);

        /// <summary>
        /// Conecta con el servidor.
        /// </summary>
        public void Connect(string serverName, int serverPort, SslMode security)
        {
            client.Connect(serverName, serverPort, security.Options);
        }

        /// <summary>
        /// Conecta con el servidor.
        /// </summary>
        public void Connect(string serverName, int serverPort, TlsParameters parameters, ImapSecurity security)
        {
            Connect(serverName, serverPort, new SslMode(security.Value));
        }

        /// <summary>
        /// Inicia sesion.
        /// </summary>
        public void Login(string userName, string password)
        {
            client.Authenticate(userName, password);
        }

        /// <summary>
        /// Selecciona una carpeta (lectura y escritura).
        /// </summary>
        public void SelectFolder(string folderName)
        {
            folder = string.Equals(folderName, "INBOX", StringComparison.OrdinalIgnoreCase) ? client.Inbox : client.GetFolder(folderName);
            folder.Open(FolderAccess.ReadWrite);
        }

        /// <summary>
        /// Carpetas del primer nivel del buzon (el numero de mensajes solo se sabe de la carpeta seleccionada).
        /// </summary>
        public List<ImapFolder> GetFolderList()
        {
            return client.GetFolder(client.PersonalNamespaces[0]).GetSubfolders(false)
                .Select(x => new ImapFolder(x.FullName, x.Count)).ToList();
        }

        /// <summary>
        /// Mensajes de la carpeta seleccionada.
        /// </summary>
        public List<ImapMessageInfo> GetMessageList(ImapListFields fields)
        {
            return folder.Fetch(0, -1, MessageSummaryItems.UniqueId | MessageSummaryItems.InternalDate)
                .Select(x => new ImapMessageInfo(x.Index + 1, folder.UidValidity + "-" + x.UniqueId.Id, new MailDateTime(x.InternalDate.Value)))
                .ToList();
        }

        /// <summary>
        /// Descarga un mensaje de la carpeta seleccionada.
        /// </summary>
        public MailMessage GetMailMessage(int sequenceNumber)
        {
            return new MailMessage(folder.GetMessage(sequenceNumber - 1));
        }

        /// <summary>
        /// Marca un mensaje como borrado; Purge lo quita.
        /// </summary>
        public void DeleteMessage(int sequenceNumber)
        {
            folder.AddFlags(sequenceNumber - 1, MessageFlags.Deleted, true);
        }

        /// <summary>
        /// Quita de la carpeta seleccionada los mensajes marcados como borrados.
        /// </summary>
        public void Purge()
        {
            folder?.Expunge();
        }

        /// <summary>
        /// Cierra la sesion.
        /// </summary>
        public void Disconnect()
        {
            client.Disconnect(true);
        }

        /// <summary>
        /// Libera la conexion.
        /// </summary>
        public void Dispose()
        {
            client.Dispose();
        }
    }
}
