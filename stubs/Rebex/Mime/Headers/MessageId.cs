// Stand-in for Rebex.Mime.Headers.MessageId (Rebex).
namespace Rebex.Mime.Headers
{
    /// <summary>
    /// Identificador de un mensaje.
    /// </summary>
    public class MessageId
    {
        internal MessageId(string id)
        {
            Id = id;
        }

        /// <summary>
        /// Identificador sin los signos angulares.
        /// </summary>
        public string Id { get; }

        /// <summary>
        /// Identificador como va en la cabecera: &lt;id&gt;.
        /// </summary>
        public override string ToString() => "<" + Id + ">";
    }
}
