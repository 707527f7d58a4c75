/*
 * A scheduled task that emails the responsible user of each pending audit and then marks the audit
 * as scheduled. The static constructor makes sure the shared application container has the ASMS
 * and CMDB factory extensions before any instance resolves IMail, IAudit or IUser in Initialize.
 * RunTask lets one run per task type and tenant proceed at a time. For each pending audit it
 * gathers a user, a mail template and a default mail server, sends a mail only when all of them
 * are present, and updates the audit either way.
 */
using Renlaza.ASMS.Interfaces;
using Renlaza.CMDB.Entities;
using Renlaza.CMDB.Interfaces;
using Renlaza.Common.Entities;
using Renlaza.Common.Exceptions;
using Renlaza.Common.Infraestructure;
using Renlaza.Common.Util;
using Microsoft.Practices.Unity;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace Renlaza.CMDB.Modules
{
    /// <summary>
    /// Defines the <see cref="AuditModule" />
    /// </summary>
    public class AuditModule : TaskContext
    {
        /// <summary>
        /// Defines the lazyModuleMail
        /// </summary>
        private Lazy<IMail> lazyModuleMail;

        /// <summary>
        /// Defines the lazyModuleAudit
        /// </summary>
        private Lazy<IAudit> lazyModuleAudit;

        /// <summary>
        /// Defines the lazyModuleUser
        /// </summary>
        private Lazy<IUser> lazyModuleUser;

        /// <summary>
        /// Defines the mailModule
        /// </summary>
        private IMail mailModule => lazyModuleMail.Value;

        /// <summary>
        /// Defines the moduleAudit
        /// </summary>
        private IAudit moduleAudit => lazyModuleAudit.Value;

        /// <summary>
        /// Defines the moduleUser
        /// </summary>
        private IUser moduleUser => lazyModuleUser.Value;

        /// <summary>
        /// Initializes static members of the <see cref="AuditModule"/> class
        /// </summary>
        static AuditModule()
        {
            lock (ApplicationContext.Instance.ApplicationContainer)
            {
                // An extension is added only when its interface is not yet registered, so a
                // container already set up elsewhere is not extended a second time.
                if (!ApplicationContext.Instance.ApplicationContainer.IsRegistered<IMail>())
                {
                    ApplicationContext.Instance.ApplicationContainer.AddExtension(new ASMS.Factories.ASMSFactory());
                }

                if (!ApplicationContext.Instance.ApplicationContainer.IsRegistered<IAudit>())
                {
                    ApplicationContext.Instance.ApplicationContainer.AddExtension(new Factories.CMDBFactory());
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AuditModule"/> class
        /// </summary>
        public AuditModule()
        {

        }

        /// <summary>
        /// The Initialize
        /// </summary>
        protected override void Initialize()
        {
            // These are Lazy wrappers, so the mail, audit and user services are created only when
            // RunTask first uses them.
            lazyModuleMail = Container.Resolve<Lazy<ASMS.Interfaces.IMail>>();
            lazyModuleAudit = Container.Resolve<Lazy<IAudit>>();
            lazyModuleUser = Container.Resolve<Lazy<IUser>>();
        }

        /// <summary>
        /// The RunTask
        /// </summary>
        /// <param name="parameters">The parameters<see cref="Dictionary{string, string}"/></param>
        protected override void RunTask(Dictionary<string, string> parameters)
        {
            // The mutex name combines the full type name and TenantId. A named Mutex is shared
            // across the machine, so two runs for the same tenant, even in different processes,
            // exclude each other, while different tenants can run at the same time.
            using (Mutex mutex = new Mutex(false, $"{ this.GetType().FullName}.{this.TenantId}"))
            {
                bool lockWasTaken = false;
                try
                {
                    // The wait is at most 1 ms. A run that finds the mutex held skips the whole
                    // batch instead of waiting in line.
                    lockWasTaken = mutex.WaitOne(1);
                    if (lockWasTaken)
                    {
                        Trace.WriteLine($"AuditModule takes mutex. {DateTime.Now.ToString()}");                        

                        ASMS.Entities.UserInfo user = null;
                        ASMS.Entities.MailTemplateInfo template = null;
                        MailAccountInfo serverMail = null;
                        // The time is taken once, so every audit in this run is selected against
                        // the same cut-off.
                        DateTime Date = DateTime.Now;

                        foreach (var itemAudit in moduleAudit.ListPending(Date))
                        {
                            // These are reset for each audit, so a user, template or server found
                            // for an earlier audit is never used for a later one.
                            user = null;
                            template = null;
                            serverMail = null;
                            if(itemAudit.ResponsibleId != null)
                            {
                                user = moduleUser.GetObject((int)itemAudit.ResponsibleId);
                            }
                            if (itemAudit.TemplateId != null)
                            {
                                template = mailModule.GetTemplate((int)itemAudit.TemplateId);
                            }
                            if (itemAudit.ProjectId != null)
                            {
                                serverMail = mailModule.GetDefaultServer(ApplicationCode.CMDB, itemAudit.ProjectId);
                            }
                            // A mail needs a responsible user with an email address, a template
                            // and a default CMDB server for the audit's project; if any of these
                            // is missing, no mail is sent.
                            if (user != null && template != null && serverMail != null)
                            {
                                if (user.Email != null)
                                {
                                    var mail = mailModule.GetMail(template, serverMail);
                                    mail.Receiver = user.Email.Trim();
                                    // Placeholders for the user, under the "User" prefix, are
                                    // replaced first, then the audit's own fields, in both the
                                    // subject and the body.
                                    mail.Subject = ASMS.Entities.Generic.ReplaceText(user, mail.Subject, "User");
                                    mail.Subject = ASMS.Entities.Generic.ReplaceText(itemAudit, mail.Subject);
                                    mail.Body = ASMS.Entities.Generic.ReplaceText(user, mail.Body, "User");
                                    mail.Body = ASMS.Entities.Generic.ReplaceText(itemAudit, mail.Body);
                                    mail.Category = "SERVICEDESK";
                                    mailModule.SendMail(mail);
                                }
                            }
                            // The flag is set and saved whether or not a mail was sent. An audit
                            // missing a user, template, server or address is marked the same way
                            // as one that was mailed.
                            itemAudit.ScheduleFlag = true;
                            moduleAudit.Update(itemAudit);
                        }                        
                    } else
                    {
                        Trace.WriteLine($"AuditModule cant take mutex. {DateTime.Now.ToString()}");
                    }
                }
                catch (Exception ex)
                {
                    // An exception stops the loop. Audits already updated keep ScheduleFlag set,
                    // and the remaining ones are left as they were.
                    ExceptionHandler.HandleException(ex, Common.Exceptions.PolicyType.Client);
                }
                finally
                {
                    // The mutex is released only if this run took it, because ReleaseMutex throws
                    // when called by a thread that does not own the mutex.
                    if (lockWasTaken)
                    {
                        mutex.ReleaseMutex();
                    }
                }
            }
        }
    }
}
