// Stand-in for Rebex.Net.Pop3Security (Rebex); any enum whose values are 0 None, 1 Implicit, 2 Explicit converts to it (as SslMode).
using System;

namespace Rebex.Net
{
    /// <summary>
    /// Seguridad de la conexion POP3.
    /// </summary>
    public struct Pop3Security
    {
        internal readonly int Value;

        private Pop3Security(int value)
        {
            Value = value;
        }

        /// <summary>
        /// Sin cifrado.
        /// </summary>
        public static Pop3Security None => new Pop3Security(0);

        /// <summary>
        /// Toma la seguridad del valor numerico de una enumeracion.
        /// </summary>
        public static implicit operator Pop3Security(Enum mode) => new Pop3Security(Convert.ToInt32(mode));

        /// <summary>
        /// Igualdad.
        /// </summary>
        public static bool operator ==(Pop3Security a, Pop3Security b) => a.Value == b.Value;

        /// <summary>
        /// Desigualdad.
        /// </summary>
        public static bool operator !=(Pop3Security a, Pop3Security b) => a.Value != b.Value;

        /// <summary>
        /// Igualdad.
        /// </summary>
        public override bool Equals(object obj) => obj is Pop3Security other && other.Value == Value;

        /// <summary>
        /// Codigo hash.
        /// </summary>
        public override int GetHashCode() => Value;
    }
}
