// Stand-in for Rebex.Net.SslMode (Rebex); any enum whose values are 0 None, 1 Implicit (TLS from the start), 2 Explicit (STARTTLS) converts to it.
using System;
using MailKit.Security;

namespace Rebex.Net
{
    /// <summary>
    /// Modo de seguridad de la conexion.
    /// </summary>
    public struct SslMode
    {
        private static readonly string[] names = { "None", "Implicit", "Explicit" };

        private readonly int value;

        internal SslMode(int value)
        {
            this.value = value;
        }

        /// <summary>
        /// Toma el modo del valor numerico de una enumeracion (0 None, 1 Implicit, 2 Explicit).
        /// </summary>
        public static implicit operator SslMode(Enum mode) => new SslMode(Convert.ToInt32(mode));

        internal SecureSocketOptions Options =>
            value == 1 ? SecureSocketOptions.SslOnConnect : value == 2 ? SecureSocketOptions.StartTls : SecureSocketOptions.None;

        /// <summary>
        /// Nombre del modo.
        /// </summary>
        public override string ToString() => value >= 0 && value < names.Length ? names[value] : value.ToString();
    }
}
