namespace Renlaza.ASMS.Modules
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;

    using Renlaza.ASMS.Entities;
    using Renlaza.ASMS.Interfaces;
    using Renlaza.Common.Entities;
    using Renlaza.Common.Exceptions;
    using Renlaza.Common.Infraestructure;

    using Microsoft.Practices.Unity;

    using ExceptionHandler = Renlaza.Common.Exceptions.ExceptionHandler;
    using UserInfo = Renlaza.ASMS.Entities.UserInfo;

    /// <summary>
    /// Rule action to send mails
    /// </summary>
    public class MailAction : RuleActionContext
    {
        /// <summary>
        /// The module's users.
        /// </summary>
        private Lazy<IUser> lazyModuleUsers;

        /// <summary>
        /// The module's Mail.
        /// </summary>
        private Lazy<IMail> lazyModuleMail;

        /// <summary>
        /// Gets the module's mail.
        /// </summary>
        private IMail moduleMail => lazyModuleMail.Value;

        /// <summary>
        /// Gets the module's users.
        /// </summary>
        private IUser moduleUsers => lazyModuleUsers.Value;

        /// <summary>
        /// Initializes the action dependences
        /// </summary>
        protected override void Initialize()
        {
            // Resolving the mail and user modules
            lazyModuleMail = Container.Resolve<Lazy<IMail>>();
            // Lazy wrappers delay creating the modules until the first mail is built.
            lazyModuleUsers = Container.Resolve<Lazy<IUser>>();
        }

        /// <summary>
        /// Executes the send mail action
        /// </summary>
        /// <param name="context">Original source of the event</param>
        /// <param name="parameters">Parameters configured in the action page</param>
        protected override void ExecuteAction(object context, Dictionary<string, string> parameters)
        {
            // Any exception, including an unknown time zone id or culture name, ends the loop.
            // Recipients after the failing one get no mail. The exception is passed to the
            // infrastructure policy, not rethrown to the caller.
            try
            {
                string authorEmail = null;
                var userIds = GetUsers(context, parameters, out authorEmail);

                //// Getting the project ID
                int? projectId = null;
                // A missing or non-numeric projectId leaves it null, and the mail is sent without
                // a project.
                if (parameters.ContainsKey("projectId") && int.TryParse(parameters["projectId"], out int project))
                {
                    projectId = project;
                }

                // Both a subject and a body parameter are required. If either is missing, or there
                // are no recipients, nothing is sent.
                if (userIds.Count > 0 && parameters.ContainsKey("body") && parameters.ContainsKey("subject"))
                {
                    foreach (var userId in userIds)
                    {
                        // Null ids from GetUsers are skipped rather than treated as the author.
                        if (!userId.HasValue)
                        {
                            continue;
                        }

                        // A user id of zero stands for the author. It gets a throwaway user that
                        // carries only the email returned by GetUsers, so no time zone, culture or
                        // User fields apply to it.
                        UserInfo user = userId == 0 ? new Entities.UserInfo { Email = authorEmail } : moduleUsers.GetObject(userId.Value);

                        if (user != null && user.Email != null)
                        {
                            TimeZoneInfo timeZoneInfo = null;
                            if (!string.IsNullOrEmpty(user.TimeZone))
                            {
                                timeZoneInfo = TimeZoneInfo.FindSystemTimeZoneById(user.TimeZone);
                            }

                            CultureInfo culture = null;
                            if (!string.IsNullOrEmpty(user.CultureName))
                            {
                                culture = CultureInfo.CreateSpecificCulture(user.CultureName);
                            }

                            var mail = new MailInfo
                            {
                                Receiver = user.Email.Trim(),
                                Subject = parameters["subject"],
                                Body = parameters["body"],
                            };

                            // Custom replacement runs first so subclass tokens are resolved before
                            // the generic pass. User fields, under the "User" prefix, are replaced
                            // before the context's own fields.
                            mail.Subject = this.CustomReplace(context, mail.Subject);
                            mail.Subject = Generic.ReplaceText(user, mail.Subject, "User", timeZoneInfo, culture);
                            mail.Subject = Generic.ReplaceText(context, mail.Subject, null, timeZoneInfo, culture);

                            mail.Body = this.CustomReplace(context, mail.Body);
                            mail.Body = Generic.ReplaceText(user, mail.Body, "User", timeZoneInfo, culture);
                            mail.Body = Generic.ReplaceText(context, mail.Body, null, timeZoneInfo, culture);

                            mail.Category = "SERVICEDESK";
                            mail.IsBodyHTML = true;

                            // The check is case-sensitive and exact, so a body starting with
                            // whitespace or "<HTML>" gets wrapped again.
                            if (!mail.Body.StartsWith("<html>"))
                            {
                                mail.Body = $"<html><head></head><body leftmargin=\"0\" topmargin=\"0\" marginwidth =\"0\" marginheight =\"0\" style =\"background-color: #ffffff;\" > {mail.Body}</body></html>";
                            }

                            // Add external ID to the outgoing message mail.
                            // This prevents Exchange server from generating a new thread-id for the
                            // outgoing message, which could have the same subject line as an incoming message.
                            var dateGuid = Guid.NewGuid();
                            var externalID = $"<{dateGuid}@{"mail.helpdesk.example"}>";
                            mail.Headers.Add("Message-ID", externalID);

                            this.moduleMail.SendMail(mail, ApplicationCode.ServiceDesk, projectId);
                            // This runs only when SendMail returns without throwing.
                            this.PostSend(context, mail);
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                ExceptionHandler.HandleException(exception, PolicyType.InfrastructurePolicy, true);
            }
        }

        /// <summary>
        /// Virtual method to get the users that receive the mail
        /// </summary>
        /// <param name="context">Custom item to send</param>
        /// <param name="parameters">Parameters configured</param>
        /// <param name="authorEmail">Email used when the user id is zero</param>
        /// <returns>Users list</returns>
        public virtual List<int?> GetUsers(object context, Dictionary<string, string> parameters, out string authorEmail)
        {
            // The base action sends nothing because this list is empty. Subclasses supply the
            // recipients and the author email.
            authorEmail = null;
            return new List<int?>();
        }

        /// <summary>
        /// Method to new categories replace
        /// </summary>
        /// <param name="item">Item executed with the action</param>
        /// <param name="text">Subject or Body</param>
        /// <returns>Subject or Body with new fields replaced</returns>
        public virtual string CustomReplace(object item, string text)
        {
            return text;
        }

        /// <summary>
        /// Method after sent mail
        /// </summary>
        /// <param name="context">item executed with the action</param>
        /// <param name="mail">Sent email</param>
        public virtual void PostSend(object context, MailInfo mail)
        {
        }
    }
}
