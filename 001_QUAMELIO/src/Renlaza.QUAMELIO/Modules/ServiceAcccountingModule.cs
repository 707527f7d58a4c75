/*
 * Runs service accounting for a tenant. The static constructor adds the factory extension
 * providing IService when the shared container lacks it, and Initialize resolves a lazy IService.
 * RunTask takes a named mutex for this type and tenant and then calls ProcessAcounting. It reads
 * no parameters, so every run for a tenant contends for the same mutex.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

using Renlaza.Common.Entities;
using Renlaza.Common.Exceptions;
using Renlaza.Common.Infraestructure;

using Renlaza.QUAMELIO.Factories;
using Renlaza.QUAMELIO.Interfaces;

using Microsoft.Practices.Unity;

namespace Renlaza.QUAMELIO.Modules
{
    /// <summary>
    /// Module to manage service accounting
    /// </summary>
    public class ServiceAcccountingModule : TaskContext
    {
        #region Dependencies

        /// <summary>
        /// Set in Initialize; the IService instance is created only on first access, inside the
        /// branch that holds the mutex.
        /// </summary>
        private Lazy<IService> lazyModuleServices;
        private IService serviceModule { get { return lazyModuleServices.Value; } }

        #endregion

        /// <summary>
        /// Initializes static members of the <see cref="ServiceAcccountingModule"/> class.
        /// </summary>
        static ServiceAcccountingModule()
        {

            lock (ApplicationContext.Instance.ApplicationContainer)
            {
                if (!ApplicationContext.Instance.ApplicationContainer.IsRegistered<IService>())
                {
                    ApplicationContext.Instance.ApplicationContainer.AddExtension(new QUAMELIOFactory());
                }

            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ServiceAcccountingModule"/> class.
        /// </summary>
        public ServiceAcccountingModule() : base() { }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        protected override void Initialize()
        {
            this.lazyModuleServices = Container.Resolve<Lazy<IService>>();
        }

        /// <summary>
        /// Runs the task.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        protected override void RunTask(Dictionary<string, string> parameters)
        {
            // The name is built from the type's full name and the tenant only, so overlapping runs
            // for one tenant exclude each other while other tenants proceed.
            using (var mutex = new Mutex(false, string.Format("{0}.{1}", this.GetType().FullName, TenantId)))
            {
                var hasHandle = false;
                try
                {
                    // Waits just 1 ms; a run that cannot take the mutex logs a line and exits
                    // without doing any accounting.
                    hasHandle = mutex.WaitOne(1);
                    if (hasHandle)
                    {
                        Trace.WriteLine(string.Format("ServiceAcccountingModule takes mutex. {0}", DateTime.Now.ToString()));
                        this.serviceModule.ProcessAcounting();
                    }
                    else
                    {
                        Trace.WriteLine(string.Format("ServiceAcccountingModule cant take mutex. {0}", DateTime.Now.ToString()));
                    }
                }
                catch (Exception ex) { ExceptionHandler.HandleException(ex); }
                finally
                {
                    // ReleaseMutex only after a successful WaitOne, because releasing a mutex the
                    // thread does not own throws.
                    if (hasHandle)
                    {
                        mutex.ReleaseMutex();
                    }
                }
            }
        }
    }
}
