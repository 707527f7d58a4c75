using System;
using Microsoft.Practices.Unity.InterceptionExtension;
using Renlaza.Common.Exceptions;

namespace Renlaza.ASMS.Exceptions
{
    /// <summary>
    /// Manejador de las llamadas a las reglas de negocio (politicas "UTC.*.Business.Rules" de las fabricas):
    /// las reglas trabajan en hora local, asi que los argumentos <see cref="DateTime"/> que llegan en UTC se
    /// pasan a hora local; la excepcion de la llamada se entrega al <see cref="ExceptionHandler"/> con la
    /// politica indicada.
    /// </summary>
    public class UTCCallHandler : ICallHandler
    {
        /// <summary>
        /// Politica de manejo de la excepcion.
        /// </summary>
        private readonly PolicyType policy;

        /// <summary>
        /// Inicializa una nueva instancia de la clase <see cref="UTCCallHandler"/>.
        /// </summary>
        /// <param name="policy">Politica de manejo de la excepcion</param>
        public UTCCallHandler(PolicyType policy)
        {
            this.policy = policy;
        }

        /// <summary>
        /// Pasa a hora local los argumentos en UTC, ejecuta la llamada y entrega su excepcion al <see cref="ExceptionHandler"/>.
        /// </summary>
        /// <param name="input">Llamada interceptada</param>
        /// <param name="getNext">Siguiente manejador o el metodo</param>
        /// <returns>Valor devuelto por el metodo</returns>
        public object Invoke(IMethodInvocation input, Func<object> getNext)
        {
            for (int i = 0; i < input.Arguments.Length; i++)
            {
                if (input.Arguments[i] is DateTime date && date.Kind == DateTimeKind.Utc)
                {
                    input.Arguments[i] = date.ToLocalTime();
                }
            }

            try
            {
                return getNext();
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(ex, this.policy, true);
                return null;
            }
        }
    }
}
