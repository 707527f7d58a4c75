// Stand-in for Rebex.Net.ImapSecurity (Rebex); any enum whose values are 0 None, 1 Implicit, 2 Explicit converts to it (as SslMode).
using System;

namespace Rebex.Net
{
    /// <summary>
    /// Seguridad de la conexion IMAP.
    /// </summary>
    public struct ImapSecurity
    {
        internal readonly int Value;

        private ImapSecurity(int value)
        {
            Value = value;
        }

        /// <summary>
        /// Sin cifrado.
        /// </summary>
        public static ImapSecurity None => new ImapSecurity(0);

        /// <summary>
        /// Toma la seguridad del valor numerico de una enumeracion.
        /// </summary>
        public static implicit operator ImapSecurity(Enum mode) => new ImapSecurity(Convert.ToInt32(mode));

        /// <summary>
        /// Igualdad.
        /// </summary>
        public static bool operator ==(ImapSecurity a, ImapSecurity b) => a.Value == b.Value;

        /// <summary>
        /// Desigualdad.
        /// </summary>
        public static bool operator !=(ImapSecurity a, ImapSecurity b) => a.Value != b.Value;

        /// <summary>
        /// Igualdad.
        /// </summary>
        public override bool Equals(object obj) => obj is ImapSecurity other && other.Value == Value;

        /// <summary>
        /// Codigo hash.
        /// </summary>
        public override int GetHashCode() => Value;
    }
}
