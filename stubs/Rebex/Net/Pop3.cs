// Stand-in for Rebex.Net.Pop3 (Rebex POP3 client); the work is done by MailKit's Pop3Client.
using System;
using System.Collections.Generic;
using System.Linq;
using MailKit.Net.Pop3;
using Rebex.Mail;

namespace Rebex.Net
{
    /// <summary>
    /// Cliente POP3.
    /// </summary>
    public class Pop3 : IDisposable
    {
        private readonly Pop3Client client = new Pop3Client();

        /// <summary>
        /// Indica si hay conexion con el servidor.
        /// </summary>
        public bool IsConnected => client.IsConnected;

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
        public void Connect(string serverName, int serverPort, TlsParameters parameters, Pop3Security security)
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
        /// Numero de mensajes del buzon.
        /// </summary>
        public int GetMessageCount()
        {
            return client.GetMessageCount();
        }

        /// <summary>
        /// Tamano del buzon en bytes.
        /// </summary>
        public long GetMailboxSize()
        {
            return client.GetMessageSizes().Sum(x => (long)x);
        }

        /// <summary>
        /// Mensajes del buzon con su UID.
        /// </summary>
        public List<Pop3MessageInfo> GetMessageList(Pop3ListFields fields)
        {
            return client.GetMessageUids().Select((uid, i) => new Pop3MessageInfo(i + 1, uid)).ToList();
        }

        /// <summary>
        /// Descarga un mensaje.
        /// </summary>
        public MailMessage GetMailMessage(int sequenceNumber)
        {
            return new MailMessage(client.GetMessage(sequenceNumber - 1));
        }

        /// <summary>
        /// Marca un mensaje para borrarlo al cerrar la sesion.
        /// </summary>
        public void Delete(int sequenceNumber)
        {
            client.DeleteMessage(sequenceNumber - 1);
        }

        /// <summary>
        /// Cierra la sesion; con rollback no se borra lo marcado.
        /// </summary>
        public void Disconnect(bool rollback)
        {
            if (rollback)
                client.Reset();
            client.Disconnect(true);
        }

        /// <summary>
        /// Cierra la sesion.
        /// </summary>
        public void Disconnect()
        {
            Disconnect(false);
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
