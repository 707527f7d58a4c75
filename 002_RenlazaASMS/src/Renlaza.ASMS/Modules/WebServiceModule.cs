using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Interfaces;
using Renlaza.Common.Exceptions;
using Renlaza.Common.Infraestructure;

namespace Renlaza.ASMS.Modules
{
    /// <summary>
    /// Tarea que envía a los servicios web externos los registros encolados por WebServiceAction.
    /// </summary>
    public abstract class WebServiceModule : TaskContext
    {
        /// <summary>
        /// Instancia del modulo.
        /// </summary>
        private Lazy<IWebService> lazyModule;

        /// <summary>
        /// Instancia del modulo.
        /// </summary>
        private IWebService module
        {
            get { return this.lazyModule.Value; }
        }

        /// <summary>
        /// Inicializar contexto.
        /// </summary>
        protected override void Initialize()
        {
            this.lazyModule = this.Container.Resolve<Lazy<IWebService>>();
        }

        /// <summary>
        /// Invoca el servicio web de cada registro encolado de los tipos del módulo y lo quita de la cola;
        /// los que fallan quedan en la cola para la siguiente ejecución.
        /// </summary>
        /// <param name="parameters">Parámetros de configuración de la tarea.</param>
        protected override void RunTask(Dictionary<string, string> parameters)
        {
            using (var mutex = new Mutex(false, string.Format("{0}.{1}", this.GetType().FullName, this.TenantId)))
            {
                bool controlOwn = false;
                try
                {
                    controlOwn = mutex.WaitOne(1);
                    if (controlOwn)
                    {
                        Trace.WriteLine(string.Format("WebService takes mutex. {0}", DateTime.Now.ToString()));
                        foreach (var item in this.module.List(this.GetTypes()))
                        {
                            try
                            {
                                this.InvokeWebService(item);
                                this.module.Delete(item);
                            }
                            catch (Exception ex)
                            {
                                ExceptionHandler.HandleException(ex, PolicyType.COMMON);
                            }
                        }
                    }
                    else
                    {
                        Trace.WriteLine(string.Format("WebService cant take mutex. {0}", DateTime.Now.ToString()));
                    }
                }
                catch (Exception ex)
                {
                    ExceptionHandler.HandleException(ex, PolicyType.COMMON);
                }
                finally
                {
                    if (controlOwn)
                    {
                        mutex.ReleaseMutex();
                    }
                }
            }
        }

        /// <summary>
        /// Invoca el servicio web con los datos del registro encolado.
        /// </summary>
        /// <param name="item">Entidad con los datos del webservice</param>
        public abstract void InvokeWebService(WebServiceInfo item);

        /// <summary>
        /// Tipos de registro que atiende el módulo.
        /// </summary>
        /// <returns>Listado de tipos</returns>
        public abstract List<RenlazaType> GetTypes();
    }
}
