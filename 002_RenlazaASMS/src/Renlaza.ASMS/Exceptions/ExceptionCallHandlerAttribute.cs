using System;
using Microsoft.Practices.Unity.InterceptionExtension;
using Renlaza.Common.Exceptions;
using Unity;

namespace Renlaza.ASMS.Exceptions
{
    /// <summary>
    /// Atributo de intercepcion de los metodos de las clases registradas en las fabricas: entrega la excepcion
    /// del metodo marcado al <see cref="ExceptionHandler"/> con la politica indicada, que la registra y decide
    /// si la relanza tal cual o envuelta (los metodos marcados documentan que su excepcion llega al llamador).
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class ExceptionCallHandlerAttribute : HandlerAttribute, ICallHandler
    {
        /// <summary>
        /// Inicializa una nueva instancia de la clase <see cref="ExceptionCallHandlerAttribute"/>.
        /// </summary>
        /// <param name="policy">Politica de manejo de la excepcion</param>
        public ExceptionCallHandlerAttribute(PolicyType policy = PolicyType.Default)
        {
            this.PolicyType = policy;
        }

        /// <summary>
        /// Politica de manejo de la excepcion.
        /// </summary>
        public PolicyType PolicyType { get; set; }

        /// <summary>
        /// Crea el manejador de la llamada: el propio atributo.
        /// </summary>
        /// <param name="container">Contenedor</param>
        /// <returns>Manejador de la llamada</returns>
        public override ICallHandler CreateHandler(IUnityContainer container)
        {
            return this;
        }

        /// <summary>
        /// Ejecuta la llamada y entrega su excepcion al <see cref="ExceptionHandler"/>.
        /// </summary>
        /// <param name="input">Llamada interceptada</param>
        /// <param name="getNext">Siguiente manejador o el metodo</param>
        /// <returns>Valor devuelto por el metodo</returns>
        public object Invoke(IMethodInvocation input, Func<object> getNext)
        {
            try
            {
                return getNext();
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(ex, this.PolicyType, true);
                return null;
            }
        }
    }
}
