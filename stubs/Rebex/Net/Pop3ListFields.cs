// Stand-in for Rebex.Net.Pop3ListFields (Rebex).
namespace Rebex.Net
{
    /// <summary>
    /// Datos a traer al listar mensajes POP3.
    /// </summary>
    public enum Pop3ListFields
    {
        /// <summary>
        /// Numero de secuencia y UID.
        /// </summary>
        IdAndUid
    }
}
