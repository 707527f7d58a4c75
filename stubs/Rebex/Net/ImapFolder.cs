// Stand-in for Rebex.Net.ImapFolder (Rebex).
namespace Rebex.Net
{
    /// <summary>
    /// Carpeta IMAP.
    /// </summary>
    public class ImapFolder
    {
        internal ImapFolder(string name, int totalMessageCount)
        {
            Name = name;
            TotalMessageCount = totalMessageCount;
        }

        /// <summary>
        /// Nombre completo de la carpeta.
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// Numero de mensajes de la carpeta.
        /// </summary>
        public int TotalMessageCount { get; }
    }
}
