/*
 * Routes work for the active routings of one tenant. The static constructor adds the factory
 * extensions behind IRouting, IItems and IArticle when the shared container lacks them, and
 * Initialize resolves lazy handles to four services. RunTask takes a named mutex per type and
 * tenant, lists the routings at the Create stage and, for each active routing with a user, reads
 * its config for items, knowledge base articles and approvals. It passes each config to the
 * matching service's Route method. Errors go to the exception handler under a silent policy and
 * are not rethrown.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

using Renlaza.Common.Entities;
using Renlaza.Common.Exceptions;
using Renlaza.Common.Infraestructure;

using Renlaza.ASMS.Factories;
using Renlaza.ASMS.Interfaces;
using Renlaza.ASMS.Entities;

using Renlaza.QUAMELIO.Factories;
using Renlaza.QUAMELIO.Interfaces;

using Renlaza.ASS.Factories;
using Renlaza.ASS.Interfaces;

using Microsoft.Practices.Unity;

namespace Renlaza.QUAMELIO.Modules
{
    /// <summary>
    /// Module to manage routing
    /// </summary>
    public class RoutingModule : TaskContext
    {
        #region Dependencies

        /// <summary>
        /// Each of these handles is set by Initialize, and its service is built only when the
        /// matching property is first read, which happens only after the mutex is taken.
        /// </summary>
        private Lazy<IRouting> lazyModuleRouting;
        private IRouting moduleRouting { get { return lazyModuleRouting.Value; } }

        private Lazy<IItems> lazyModuleItems;
        private IItems moduleItems { get { return lazyModuleItems.Value; } }

        private Lazy<IApprovals> lazyModuleApprovals;
        private IApprovals moduleApprovals { get { return lazyModuleApprovals.Value; } }

        private Lazy<IArticle> lazyModuleArticle;
        private IArticle moduleArticle { get { return lazyModuleArticle.Value; } }

        #endregion

        /// <summary>
        /// Initializes static members of the <see cref="RoutingModule"/> class.
        /// </summary>
        static RoutingModule()
        {
            // All three checks run under one lock on the shared container, so a concurrent type
            // initializer locking the same object cannot interleave between a check and its add.
            lock (ApplicationContext.Instance.ApplicationContainer)
            {
                if (!ApplicationContext.Instance.ApplicationContainer.IsRegistered<IRouting>())
                {
                    ApplicationContext.Instance.ApplicationContainer.AddExtension(new ASMSFactory());
                }

                if (!ApplicationContext.Instance.ApplicationContainer.IsRegistered<IItems>())
                {
                    ApplicationContext.Instance.ApplicationContainer.AddExtension(new QUAMELIOFactory());
                }

                if (!ApplicationContext.Instance.ApplicationContainer.IsRegistered<IArticle>())
                {
                    ApplicationContext.Instance.ApplicationContainer.AddExtension(new ASSFactory());
                }

            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RoutingModule"/> class.
        /// </summary>
        public RoutingModule() : base() { }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        protected override void Initialize()
        {
            this.lazyModuleRouting = Container.Resolve<Lazy<IRouting>>();
            this.lazyModuleItems = Container.Resolve<Lazy<IItems>>();
            this.lazyModuleApprovals = Container.Resolve<Lazy<IApprovals>>();
            this.lazyModuleArticle = Container.Resolve<Lazy<IArticle>>();
        }

        /// <summary>
        /// Runs the task.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        protected override void RunTask(Dictionary<string, string> parameters)
        {
            int scheduleId;
            // Without a schedule id parameter that parses as an integer, the task returns without
            // routing anything.
            if (parameters.ContainsKey(ScheduleInfo.PARAMETER_SCHEDULE_ID) && int.TryParse(parameters[ScheduleInfo.PARAMETER_SCHEDULE_ID], out scheduleId))
            {
                // The name has no schedule id, unlike the metrics module's, so all schedules of
                // one tenant share this mutex and only one routing pass per tenant runs at a time.
                using (var mutex = new Mutex(false, string.Format("{0}.{1}", this.GetType().FullName, TenantId)))
                {
                    var hasHandle = false;
                    try
                    {
                        // A 1 ms wait: a pass that finds the mutex held is logged and skipped, not
                        // retried.
                        hasHandle = mutex.WaitOne(1);
                        if (hasHandle)
                        {
                            Trace.WriteLine(string.Format("Routing takes mutex. {0}", DateTime.Now.ToString()));

                            var routings = this.moduleRouting.List(RoutingStage.Create);

                            foreach (var routing in routings)
                            {
                                // Inactive routings and routings with no user id are passed over
                                // without reading any config.
                                if (routing.IsActive)
                                {
                                    if (routing.UserId != null)
                                    {
                                        // Each service gets the same routing with the config of
                                        // its own type, in the order items, articles, approvals.
                                        // The catch sits outside the loop, so an exception in one
                                        // call also skips the remaining calls and every later
                                        // routing.
                                        var settings = this.moduleRouting.ListConfig(routing.Id, RoutingType.Items);
                                        this.moduleItems.Route(routing, settings);

                                        var settings2 = this.moduleRouting.ListConfig(routing.Id, RoutingType.KnowledgeBaseArticle);
                                        this.moduleArticle.Route(routing, settings2);

                                        var settings3 = this.moduleRouting.ListConfig(routing.Id, RoutingType.Approvals);
                                        this.moduleApprovals.Route(routing, settings3);
                                    }
                                }
                            }
                        }
                        else
                        {
                            Trace.WriteLine(string.Format("Routing cant take mutex. {0}", DateTime.Now.ToString()));
                        }
                    }
                    catch (Exception ex) { ExceptionHandler.HandleException(ex, PolicyType.SilentTransactionalPublic); }
                    finally
                    {
                        // Release only if WaitOne succeeded, since ReleaseMutex throws when the
                        // calling thread does not own the mutex.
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
