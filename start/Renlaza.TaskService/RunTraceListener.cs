using System;
using System.Diagnostics;

namespace Renlaza.TaskService
{
    /// <summary>
    /// Escribe la traza (System.Diagnostics.Trace) en la consola y cuenta, por hilo, los errores trazados.
    /// </summary>
    public class RunTraceListener : ConsoleTraceListener
    {
        /// <summary>
        /// Errores trazados en el hilo.
        /// </summary>
        [ThreadStatic]
        private static int errors;

        /// <summary>
        /// Errores trazados hasta ahora en el hilo actual.
        /// </summary>
        public static int Errors
        {
            get { return errors; }
        }

        /// <summary>
        /// Escribe un evento y lo cuenta si es un error.
        /// </summary>
        public override void TraceEvent(TraceEventCache eventCache, string source, TraceEventType eventType, int id, string message)
        {
            Count(eventType);
            base.TraceEvent(eventCache, source, eventType, id, message);
        }

        /// <summary>
        /// Escribe un evento y lo cuenta si es un error.
        /// </summary>
        public override void TraceEvent(TraceEventCache eventCache, string source, TraceEventType eventType, int id, string format, params object[] args)
        {
            Count(eventType);
            base.TraceEvent(eventCache, source, eventType, id, format, args);
        }

        /// <summary>
        /// Cuenta los eventos de error.
        /// </summary>
        /// <param name="eventType">Tipo del evento</param>
        private static void Count(TraceEventType eventType)
        {
            if (eventType <= TraceEventType.Error)
            {
                errors++;
            }
        }
    }
}
