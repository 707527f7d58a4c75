using System;
using System.Diagnostics;
using System.Runtime.ExceptionServices;

namespace Renlaza.Common.Exceptions
{
    /// <summary>
    /// Manejo centralizado de excepciones segun una <see cref="PolicyType"/>.
    /// Reglas: toda excepcion se registra en la traza (System.Diagnostics.Trace) con su politica;
    /// sin <c>rethrow</c> el llamador continua (registrar y seguir, como hacen los modulos y acciones);
    /// con <c>rethrow</c> (los DAO dentro de sus catch) la excepcion sigue hacia arriba: las politicas
    /// de reemplazo (LogAndWrap, Wrap, ThrowNewException, ExceptionShielding_LogAndReplace, CreateRaise)
    /// lanzan una excepcion nueva que envuelve la original; las demas relanzan la original con su pila.
    /// </summary>
    public static class ExceptionHandler
    {
        /// <summary>
        /// Registra la excepcion con la politica por defecto y continua.
        /// </summary>
        /// <param name="exception">Excepcion</param>
        public static void HandleException(Exception exception)
        {
            HandleException(exception, PolicyType.Default, false);
        }

        /// <summary>
        /// Registra la excepcion con la politica por defecto y la relanza si se indica.
        /// </summary>
        /// <param name="exception">Excepcion</param>
        /// <param name="rethrow">Indica si se relanza la excepcion</param>
        public static void HandleException(Exception exception, bool rethrow)
        {
            HandleException(exception, PolicyType.Default, rethrow);
        }

        /// <summary>
        /// Registra la excepcion con la politica indicada y continua.
        /// </summary>
        /// <param name="exception">Excepcion</param>
        /// <param name="policy">Politica</param>
        public static void HandleException(Exception exception, PolicyType policy)
        {
            HandleException(exception, policy, false);
        }

        /// <summary>
        /// Registra la excepcion con la politica indicada y, si se indica, la relanza (o la envuelve segun la politica).
        /// </summary>
        /// <param name="exception">Excepcion</param>
        /// <param name="policy">Politica</param>
        /// <param name="rethrow">Indica si se relanza la excepcion</param>
        public static void HandleException(Exception exception, PolicyType policy, bool rethrow)
        {
            Trace.TraceError("[{0}] {1}", policy, exception);
            if (!rethrow)
            {
                return;
            }
            switch (policy)
            {
                case PolicyType.LogAndWrap:
                case PolicyType.Wrap:
                case PolicyType.ThrowNewException:
                case PolicyType.ExceptionShielding_LogAndReplace:
                case PolicyType.CreateRaise:
                    throw new ApplicationException(exception.Message, exception);
                default:
                    ExceptionDispatchInfo.Capture(exception).Throw();
                    break;
            }
        }
    }
}
