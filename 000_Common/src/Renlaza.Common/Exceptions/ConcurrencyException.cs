using System;

namespace Renlaza.Common.Exceptions
{
    /// <summary>
    /// Excepcion lanzada cuando otro usuario modifico el registro despues de leerlo.
    /// </summary>
    [Serializable]
    public class ConcurrencyException : Exception
    {
        /// <summary>
        /// Inicializa una nueva instancia de la clase <see cref="ConcurrencyException"/>.
        /// </summary>
        /// <param name="message">Mensaje</param>
        public ConcurrencyException(string message) : base(message)
        {
        }
    }
}
