// Stand-in for Rebex.Net.Pop3MessageInfo (Rebex).
namespace Rebex.Net
{
    /// <summary>
    /// Datos de un mensaje de un buzon POP3.
    /// </summary>
    public class Pop3MessageInfo
    {
        internal Pop3MessageInfo(int sequenceNumber, string uniqueId)
        {
            SequenceNumber = sequenceNumber;
            UniqueId = uniqueId;
        }

        /// <summary>
        /// Numero de secuencia en el buzon (desde 1).
        /// </summary>
        public int SequenceNumber { get; }

        /// <summary>
        /// UID del mensaje (UIDL).
        /// </summary>
        public string UniqueId { get; }
    }
}
