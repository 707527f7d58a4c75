// Stand-in for Rebex.Net.ImapListFields (Rebex).
namespace Rebex.Net
{
    /// <summary>
    /// Datos a traer al listar mensajes IMAP.
    /// </summary>
    public enum ImapListFields
    {
        /// <summary>
        /// Todos los datos de ImapMessageInfo.
        /// </summary>
        All
    }
}
