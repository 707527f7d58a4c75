/*
 * Sends SLA finish and review reminder mails. RunTask lists the SLA records pending at the current
 * time and decides, per record, whether its finish or review window has opened. For a due record
 * it loads the matching template, the default helpdesk server and the project's user, mails that
 * user with placeholders filled, and saves the record's flags back. The static constructor adds
 * the extensions behind IMail and ISla when missing, and Initialize resolves lazy handles to the
 * mail, SLA, user and project services. One exception ends the whole pass.
 */
using System;
using System.Collections.Generic;

using Renlaza.Common.Entities;
using Renlaza.Common.Exceptions;
using Renlaza.Common.Infraestructure;

using Renlaza.ASMS.Factories;
using Renlaza.ASMS.Interfaces;
using Renlaza.ASMS.Entities;

using Renlaza.QUAMELIO.Factories;
using Renlaza.QUAMELIO.Interfaces;
using IMail = Renlaza.ASMS.Interfaces.IMail;
using UserInfo = Renlaza.ASMS.Entities.UserInfo;

using Microsoft.Practices.Unity;

namespace Renlaza.QUAMELIO.Modules
{
    /// <summary>
    /// Module to send SLA finish and review notifications
    /// </summary>
    public class SlaModule : TaskContext
    {
        #region Dependencies

        private Lazy<IMail> lazyModuleMail;
        private IMail mailModule { get { return lazyModuleMail.Value; } }

        private Lazy<ISla> lazyModuleSla;
        private ISla moduleSla { get { return lazyModuleSla.Value; } }

        private Lazy<IUser> lazyModuleUser;
        private IUser moduleUser { get { return lazyModuleUser.Value; } }

        private Lazy<IProjects> lazyModuleProjects;
        private IProjects moduleProjects { get { return lazyModuleProjects.Value; } }

        #endregion

        /// <summary>
        /// Initializes static members of the <see cref="SlaModule"/> class.
        /// </summary>
        static SlaModule()
        {

            // The container lock makes each registration check and its add a single step with
            // respect to other type initializers locking the same object.
            lock (ApplicationContext.Instance.ApplicationContainer)
            {
                if (!ApplicationContext.Instance.ApplicationContainer.IsRegistered<IMail>())
                {
                    ApplicationContext.Instance.ApplicationContainer.AddExtension(new ASMSFactory());
                }

                if (!ApplicationContext.Instance.ApplicationContainer.IsRegistered<ISla>())
                {
                    ApplicationContext.Instance.ApplicationContainer.AddExtension(new QUAMELIOFactory());
                }

            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SlaModule"/> class.
        /// </summary>
        public SlaModule() : base() { }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        protected override void Initialize()
        {
            this.lazyModuleMail = Container.Resolve<Lazy<IMail>>();
            this.lazyModuleSla = Container.Resolve<Lazy<ISla>>();
            this.lazyModuleUser = Container.Resolve<Lazy<IUser>>();
            this.lazyModuleProjects = Container.Resolve<Lazy<IProjects>>();
        }

        /// <summary>
        /// Runs the task.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        protected override void RunTask(Dictionary<string, string> parameters)
        {
            try
            {
                UserInfo caseUser = null;
                MailTemplateInfo template = null;
                MailAccountInfo server = null;

                // One timestamp serves both the pending query and every window check, so all
                // records in a pass are judged against the same moment.
                var currentDate = DateTime.Now;
                var wildcards = this.moduleSla.ListPending(currentDate);

                foreach (var wildcard in wildcards)
                {
                    // Reset on each record so that a template, server or user from the previous
                    // record cannot trigger a mail for this one.
                    caseUser = null;
                    template = null;
                    server = null;

                    // The finish window opens FinishLimitDays before FinishDate: with FinishDate
                    // on the 10th and 3 limit days, the reminder is due from the 7th. Finish is
                    // checked first, so a record due for both gets only the finish reminder in
                    // this pass.
                    if (!wildcard.FinishScheduleFlag && wildcard.FinishDate != null && wildcard.FinishLimitDays != null && ((DateTime)wildcard.FinishDate).AddDays(-((int)wildcard.FinishLimitDays)) <= currentDate)
                    {
                        if (wildcard.FinishTemplateId != null)
                        {
                            template = this.mailModule.GetTemplate(wildcard.FinishTemplateId.Value);
                        }
                        // The flag is set even when no template is configured, so this reminder is
                        // not reconsidered on later passes.
                        wildcard.FinishScheduleFlag = true;
                    }
                    else if (!wildcard.ReviewScheduleFlag && wildcard.ReviewDate != null && wildcard.ReviewLimitDays != null && ((DateTime)wildcard.ReviewDate).AddDays(-((int)wildcard.ReviewLimitDays)) <= currentDate)
                    {
                        if (wildcard.ReviewTemplateId != null)
                        {
                            template = this.mailModule.GetTemplate(wildcard.ReviewTemplateId.Value);
                        }
                        wildcard.ReviewScheduleFlag = true;
                    }

                    // The server and recipient are looked up only when there is both a template
                    // and a project, and the recipient is the project's user.
                    if (template != null && wildcard.ProjectId != null)
                    {
                        server = this.mailModule.GetDefaultServer(ApplicationCode.Helpdesk, wildcard.ProjectId);
                        var project = this.moduleProjects.GetObject(wildcard.ProjectId.Value);

                        if (project != null)
                            caseUser = this.moduleUser.GetObject(project.UserId);
                    }

                    // All four values must be present; otherwise no mail is sent, but the flags
                    // are still saved below.
                    if (caseUser != null && template != null && server != null && caseUser.Email != null)
                    {
                        var mail = this.mailModule.GetMail(template, server);
                        mail.Receiver = caseUser.Email.Trim();
                        // User placeholders are replaced first, with the prefix "User", and then
                        // the record's own fields, in both the subject and the body.
                        mail.Subject = Generic.ReplaceText(caseUser, mail.Subject, "User");
                        mail.Subject = Generic.ReplaceText(wildcard, mail.Subject);
                        mail.Body = Generic.ReplaceText(caseUser, mail.Body, "User");
                        mail.Body = Generic.ReplaceText(wildcard, mail.Body);
                        mail.Category = "SERVICEDESK";
                        this.mailModule.SendMail(mail);
                    }
                    // Runs for every pending record and persists any flag set above, whether or
                    // not a mail went out.
                    this.moduleSla.UpdateBasic(wildcard);
                }
            }
            catch (Exception ex) { ExceptionHandler.HandleException(ex); }
        }
    }
}
