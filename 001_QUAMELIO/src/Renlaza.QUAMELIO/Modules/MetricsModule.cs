/*
 * Runs a scheduled metrics job for one schedule. The static constructor adds the factory extension
 * that supplies IMetrics when the shared container lacks it, and Initialize resolves a lazy
 * IMetrics handle. RunTask then reads the schedule id and takes a named mutex for this type,
 * tenant and schedule before calling ProcessSchedule. Initialize must run before RunTask, because
 * the lazy field is set only there.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

using Renlaza.Common.Entities;
using Renlaza.Common.Exceptions;
using Renlaza.Common.Infraestructure;

using Renlaza.QUAMELIO.Interfaces;
using Renlaza.QUAMELIO.Factories;

using Microsoft.Practices.Unity;

namespace Renlaza.QUAMELIO.Modules
{
    /// <summary>
    /// Module to manage metrics
    /// </summary>
    public class MetricsModule : TaskContext
    {
        #region Dependencies

        /// <summary>
        /// Set in Initialize; the IMetrics instance is built only when metricsModule is first read,
        /// so a run that cannot take the mutex never creates it.
        /// </summary>
        private Lazy<IMetrics> lazyModuleMetrics;
        private IMetrics metricsModule { get { return lazyModuleMetrics.Value; } }
        #endregion


        /// <summary>
        /// Initializes static members of the <see cref="MetricsModule"/> class.
        /// </summary>
        static MetricsModule()
        {

            // Locking the shared container keeps another type initializer that locks it from
            // slipping in between the registration check and the add.
            lock (ApplicationContext.Instance.ApplicationContainer)
            {
                if (!ApplicationContext.Instance.ApplicationContainer.IsRegistered<IMetrics>())
                {
                    ApplicationContext.Instance.ApplicationContainer.AddExtension(new QUAMELIOFactory());
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MetricsModule"/> class.
        /// </summary>
        public MetricsModule() : base() { }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        protected override void Initialize()
        {
            this.lazyModuleMetrics = Container.Resolve<Lazy<IMetrics>>();
        }

        /// <summary>
        /// Runs the task.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        protected override void RunTask(Dictionary<string, string> parameters)
        {
            int scheduleId;
            if (parameters.ContainsKey(ScheduleInfo.PARAMETER_SCHEDULE_ID) && int.TryParse(parameters[ScheduleInfo.PARAMETER_SCHEDULE_ID], out scheduleId))
            {
                // The name joins the type's full name, the tenant and the schedule id, e.g. tenant
                // 3 and schedule 7 give "<full name>.3.7". Only runs of the same schedule for the
                // same tenant exclude each other.
                using (var mutex = new Mutex(false, string.Format("{0}.{1}.{2}", this.GetType().FullName, TenantId, scheduleId)))
                {
                    var hasHandle = false;
                    try
                    {
                        // Waits at most 1 ms, so a run that finds the mutex held is skipped and
                        // logged, not queued.
                        hasHandle = mutex.WaitOne(1);
                        if (hasHandle)
                        {
                            Trace.WriteLine(string.Format("MetricsModule takes mutex. {0}", DateTime.Now.ToString()));
                            this.metricsModule.ProcessSchedule(scheduleId);
                        }
                        else
                        {
                            Trace.WriteLine(string.Format("MetricsModule cant take mutex. {0}", DateTime.Now.ToString()));
                        }
                    }
                    catch (Exception ex) { ExceptionHandler.HandleException(ex); }
                    finally
                    {
                        // Release only when the mutex was acquired, because ReleaseMutex throws if
                        // the calling thread does not own it.
                        if (hasHandle)
                        {
                            mutex.ReleaseMutex();
                        }
                    }
                }
            }
        }
    }
}
