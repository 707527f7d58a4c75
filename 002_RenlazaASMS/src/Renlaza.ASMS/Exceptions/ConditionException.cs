using System;

namespace Renlaza.ASMS.Exceptions
{
    /// <summary>
    /// Excepcion de una condicion de regla que no compila o no se puede evaluar.
    /// </summary>
    [Serializable]
    public class ConditionException : Exception
    {
        /// <summary>
        /// Inicializa una nueva instancia de la clase <see cref="ConditionException"/>.
        /// </summary>
        /// <param name="message">Mensaje (errores de compilacion)</param>
        public ConditionException(string message) : base(message)
        {
        }

        /// <summary>
        /// Inicializa una nueva instancia de la clase <see cref="ConditionException"/>.
        /// </summary>
        /// <param name="message">Mensaje</param>
        /// <param name="innerException">Excepcion original</param>
        public ConditionException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
