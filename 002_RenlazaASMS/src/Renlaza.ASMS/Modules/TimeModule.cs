/*
 * Runs a periodic timer task that tells the ITimes module to process its timers, and receives that
 * module's change notifications. The constructor sets up an event log writer. Initialize resolves
 * the lazy module and subscribes OnTimesChanged to its TimesChanged event. Changed timer data then
 * flows to EvalueteRules, which is empty here and virtual for derived classes. RunTask calls
 * Process under a named mutex per type and tenant, and it logs errors to both ExceptionHandler and
 * the event log.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Factories;
using Renlaza.ASMS.Interfaces;
using Renlaza.Common;
using Renlaza.Common.Exceptions;
using Renlaza.Common.Extensions;
using Renlaza.Common.Infraestructure;
using Microsoft.Practices.Unity;

namespace Renlaza.ASMS.Modules
{
    /// <summary>
    /// Contexto que define la acción timer.
    /// </summary>
    public class TimeModule : TaskContext
    {
        #region Instance Properties
        /// <summary>
        /// Instancia del modulo.
        /// </summary>
        private Lazy<ITimes> lazyModuleTimes;

        /// <summary>
        /// Log de eventos.
        /// </summary> 
        private EventLog eventLog { get; set;}

        /// <summary>
        /// Instancia del modulo.
        /// </summary>
        private ITimes moduleTimes
        {
            // Reading Value creates the ITimes instance on first use.
            get { return this.lazyModuleTimes.Value; }
        }

        /// <summary>
        /// Evento que se ejecuta cuando un tiempo cambian
        /// </summary>
        public void OnTimesChanged(object sender, TimesEventArgs e)
        {
            // Notifications without data are ignored; any other list, even an empty one, is passed
            // on to EvalueteRules.
            if (e.Data != null)
            {
                this.EvalueteRules(e.Data);
            }
        }
        #endregion
        #region Constructors
        /// <summary>
        /// Constructor Estatico.
        /// </summary>
        static TimeModule()
        {
            var container = ApplicationContext.Instance.ApplicationContainer;

            lock (container)
            {
                if (!container.IsRegistered<ITimes>())
                {
                    container.AddExtension(new ASMSFactory());
                }
            }
        }

        public TimeModule()
        {
            // The entries this writer makes go under the "Timer" source in the "Timer Renlaza"
            // log.
            eventLog = new EventLog();
            eventLog.Source = "Timer";
            eventLog.Log = "Timer Renlaza";
        }
        #endregion

        #region Instance Methods
        /// <summary>
        /// Inicializar contexto.
        /// </summary>
        protected override void Initialize()
        {
            #region Load Lazy Modules
            this.lazyModuleTimes = this.Container.Resolve<Lazy<ITimes>>();
            // Reading moduleTimes here forces the module to be created during Initialize, so the
            // handler is attached before any RunTask call.
            this.moduleTimes.TimesChanged += new TimesEventHandler(this.OnTimesChanged);
            #endregion
        }

        /// <summary>
        /// Ejecutar acción de verificar los temporizadores
        /// </summary>
        /// <param name="parameters">Parámetros de configuración de una acción.</param>
        protected override void RunTask(Dictionary<string, string> parameters)
        {
            Trace.WriteLine(string.Format("Timer Start. {0}", DateTime.Now.ToString()));

            // Derived types get their own mutex name through GetType, and each tenant is locked on
            // its own.
            using (var mutex = new Mutex(false, string.Format("{0}.{1}", this.GetType().FullName, this.TenantId)))
            {
                bool controlOwn = false;
                try
                {
                    // With a one millisecond wait, a tick that finds another run active only
                    // traces and returns.
                    controlOwn = mutex.WaitOne(1);
                    if (controlOwn)
                    {
                        Trace.WriteLine(string.Format("Timer takes mutex. {0}", DateTime.Now.ToString()));
                        // Any TimesChanged events raised during processing reach OnTimesChanged
                        // and then EvalueteRules.
                        this.moduleTimes.Process();
                    }
                    else
                    {
                        Trace.WriteLine(string.Format("Timer cant take mutex. {0}", DateTime.Now.ToString()));
                    }
                }
                catch (Exception ex)
                {
                    // The exception goes through the COMMON policy and is also written to the
                    // event log as an error entry.
                    ExceptionHandler.HandleException(ex, PolicyType.COMMON);
                    eventLog.WriteEntry(string.Format("Timer Error. {0}", ex.Message), EventLogEntryType.Error);
                }
                finally
                {
                    // Only the owning run releases the mutex, because ReleaseMutex requires
                    // ownership.
                    if (controlOwn)
                    {
                        mutex.ReleaseMutex();
                    }
                }
            }
            // This trace is written after every call, whether the mutex was taken or not.
            Trace.WriteLine(string.Format("Timer Finish. {0}", DateTime.Now.ToString()));
        }

        /// <summary>
        /// Evaluar las reglas
        /// </summary>
        /// <param name="changed">timers con cambios</param>
        public virtual void EvalueteRules(List<TimeDataInfo> changed)
        {
        }
        #endregion
    }
}
