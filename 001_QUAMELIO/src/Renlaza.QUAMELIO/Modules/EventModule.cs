/*
 * Runs the scheduled processing of events for one schedule, and keeps to one run at a time per
 * task type, tenant and schedule. The static constructor adds the factory extension to the shared
 * application container, if IEvents is not yet registered, before any instance exists. Initialize
 * stores a lazy IEvents. RunTask then parses the schedule id, takes a named mutex, calls Process
 * and writes any failure to the Windows event log.
 */
using Renlaza.QUAMELIO.Factories;
using Renlaza.QUAMELIO.Interfaces;
using Renlaza.Common.Entities;
using Renlaza.Common.Exceptions;
using Renlaza.Common.Infraestructure;
using Microsoft.Practices.Unity;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace Renlaza.QUAMELIO.Modules
{
    /// <summary>
    /// Modulo de eventos
    /// </summary>
    public class EventModule : TaskContext
    {
        static EventModule()
        {
            // Locking the shared container keeps the registration check and AddExtension together,
            // so two threads cannot both add the factory.
            lock (ApplicationContext.Instance.ApplicationContainer)
            {
                if (!ApplicationContext.Instance.ApplicationContainer.IsRegistered<IEvents>())
                    ApplicationContext.Instance.ApplicationContainer.AddExtension(new QUAMELIOFactory());
            }
        }

        /// <summary>
        /// Inicializa una nueva instancia de la tarea <see cref="EventModule"/>.
        /// </summary>
        public EventModule()
        {
            // The log writer is bound to source "Event" in log "Event Renlaza"; only the error
            // path below writes to it.
            this.eventLog = new EventLog();
            this.eventLog.Source = "Event";
            this.eventLog.Log = "Event Renlaza";
        }

        /// <summary>
        /// Gets or sets the event log.
        /// </summary>
        /// <value>
        /// The event log.
        /// </value>
        private EventLog eventLog { get; set; }

        /// <summary>
        /// Modulo de eventos
        /// </summary>
        Lazy<IEvents> lazyModuleEvents;

        /// <summary>
        /// Modulo de eventos
        /// </summary>
        IEvents eventsModule { get { return this.lazyModuleEvents.Value; } }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        protected override void Initialize()
        {
            this.lazyModuleEvents = this.Container.Resolve<Lazy<IEvents>>();
        }

        /// <summary>
        /// Diapara la logica del modulo
        /// </summary>
        /// <param name="parameters">Parametros de configuracion de la tarea.</param>
        protected override void RunTask(Dictionary<string, string> parameters)
        {
            Trace.WriteLine(string.Format("EventModule Start. {0}", DateTime.Now.ToString()));

            // Without a schedule id that parses as an integer, the task only writes its start and
            // finish traces.
            if (parameters.ContainsKey(ScheduleInfo.PARAMETER_SCHEDULE_ID))
            {
                int scheduleId = 0;
                if (int.TryParse(parameters[ScheduleInfo.PARAMETER_SCHEDULE_ID], out scheduleId))
                {
                    // The mutex name joins type name, tenant and schedule, for example
                    // "…EventModule.3.15" for tenant 3 and schedule 15. Other tenants or schedules
                    // can therefore run at the same time.
                    using (var mutex = new Mutex(false, string.Format("{0}.{1}.{2}", this.GetType().FullName, TenantId, scheduleId)))
                    {
                        var hasHandler = false;

                        try
                        {
                            // Waits only 1 ms. If another holder owns the mutex, this run skips
                            // processing rather than queueing.
                            hasHandler = mutex.WaitOne(1);
                            //Si el hilo es el que tiene el mutex continua con la logica
                            if (hasHandler)
                            {
                                Trace.WriteLine(string.Format("EventModule takes mutex. {0}", DateTime.Now.ToString()));
                                this.eventsModule.Process(scheduleId);
                            }
                            else
                            {
                                Trace.WriteLine(string.Format("EventModule cant take mutex. {0}", DateTime.Now.ToString()));
                            }
                        }
                        catch (Exception ex)
                        {
                            ExceptionHandler.HandleException(ex);
                            this.eventLog.WriteEntry(string.Format("EventModule Error. {0}", ex.Message), EventLogEntryType.Error);
                        }
                        finally
                        {
                            // The mutex is released only when it was acquired, because
                            // ReleaseMutex throws on a mutex the thread does not own.
                            if (hasHandler) mutex.ReleaseMutex();
                        }
                    }
                }
            }
            Trace.WriteLine(string.Format("EventModule Finish. {0}", DateTime.Now.ToString()));
        }
    }
}
