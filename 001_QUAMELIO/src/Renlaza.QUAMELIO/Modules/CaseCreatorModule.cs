/*
 * Polls one mailbox per schedule over POP3 or IMAP and turns each new message into either a note
 * on an existing case or a new case item with uploaded attachments. RunTask loads the mail
 * configuration and script for the schedule id under a named mutex, fills the include and exclude
 * subject filters, then calls StartPOP3 or StartIMAP. Those methods list the server's messages,
 * skip ones whose unique id is already in the mail log, and pass each remaining message to
 * ProcessEmail. ProcessEmail adds replies to logged outbound mail as history notes, and otherwise
 * builds an item from the script template through GetItem and records it with AddLog. The config,
 * script, filter lists and lastExecution fields are set by RunTask and read by the mail methods,
 * so those methods depend on RunTask having set them first.
 */
using Renlaza.ASMS.Entities;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using RenlazaASMS = Renlaza.ASMS;
using Rebex.Mail;
using Renlaza.QUAMELIO.Entities;
using Microsoft.Practices.Unity;
using Renlaza.QUAMELIO.Factories;
using Renlaza.Common;
using Renlaza.Common.Infraestructure;
using Rebex.Net;
using System.Text.RegularExpressions;
using Renlaza.QUAMELIO.Interfaces;
using Renlaza.Common.Exceptions;
using System.IO;
using System.Threading;

namespace Renlaza.QUAMELIO.Modules
{
    /// <summary>
    /// Case Creator Module
    /// </summary>
    public class CaseCreatorModule : Common.Infraestructure.TaskContext
    {
        #region Constructor
        /// <summary>
        /// Mail configuration of the schedule being run; set in RunTask and read by the protocol,
        /// log and item methods for server, credentials, folder, deletion and the date cut-off.
        /// </summary>
        private MailConfigInfo config;

        /// <summary>
        /// Script of the configuration, giving the description template and default values
        /// (customer, project, category, type and others) that GetItem copies into a new item, and
        /// the fallback user for reply notes.
        /// </summary>
        private MailScriptInfo script;

        /// <summary>
        /// Local received time of the last message in this run whose processing returned a positive
        /// result; RunTask writes it back to the configuration only when it has a value.
        /// </summary>
        private DateTime? lastExecution;

        /// <summary>
        /// Event log target for errors and case creation notices; the Source and Log set in the
        /// constructor decide where each WriteEntry in this class goes.
        /// </summary>
        private EventLog eventLog { get; set; }

        /// <summary>
        /// Runs once before the type is first used and adds the QUAMELIO factory to the shared
        /// container only when IItems is not yet registered; the lock makes the check and the add
        /// one step for any code locking the same container.
        /// </summary>
        static CaseCreatorModule()
        {
            lock (ApplicationContext.Instance.ApplicationContainer)
            {
                if (!ApplicationContext.Instance.ApplicationContainer.IsRegistered<Interfaces.IItems>())
                {
                    ApplicationContext.Instance.ApplicationContainer.AddExtension(new QUAMELIOFactory());
                }
            }
        }

        public CaseCreatorModule()
        {
            // Every later WriteEntry uses this source and log name.
            eventLog = new EventLog();
            eventLog.Source = "ACaseCreator";
            eventLog.Log = "Case Creator Renlaza";
        }
        #endregion

        #region Lazy
        /// <summary>
        /// Service modules held as Lazy values, assigned in Initialize; each module is built only
        /// on the first read of its property below, so a run that never reaches, for example, a
        /// file upload never builds the file module.
        /// </summary>
        private Lazy<IMail> lazyModuleMail;
        private Lazy<IItems> lazyModuleItem;
        private Lazy<ASMS.Interfaces.IUser> lazyModuleUser;
        private Lazy<ASMS.Interfaces.IFiles> lazyModuleFiles;
        private Lazy<ASMS.Interfaces.IMail> lazyModuleMailGeneral;
        private Lazy<ASMS.Interfaces.IHistory> lazyModuleHistory;

        /// <summary>
        /// These properties unwrap the Lazy fields and throw a NullReferenceException if read
        /// before Initialize has assigned them.
        /// </summary>
        IMail mailModule { get { return lazyModuleMail.Value; } }
        IItems itemModule { get { return lazyModuleItem.Value; } }
        ASMS.Interfaces.IUser userModule { get { return lazyModuleUser.Value; } }
        ASMS.Interfaces.IFiles fileModule { get { return lazyModuleFiles.Value; } }
        ASMS.Interfaces.IMail mailModuleGeneral { get { return lazyModuleMailGeneral.Value; } }
        ASMS.Interfaces.IHistory moduleHistory { get { return lazyModuleHistory.Value; } }

        #endregion

        #region Methods

        #region Core
        /// <summary>
        /// Init providers contained in task context
        /// </summary>
        protected override void Initialize()
        {
            // Resolving Lazy<T> from the task context's container rather than T defers building
            // each module until first use.
            lazyModuleMail = Container.Resolve<Lazy<IMail>>();
            lazyModuleItem = Container.Resolve<Lazy<IItems>>();
            lazyModuleUser = Container.Resolve<Lazy<ASMS.Interfaces.IUser>>();
            lazyModuleFiles = Container.Resolve<Lazy<ASMS.Interfaces.IFiles>>();
            lazyModuleMailGeneral = Container.Resolve<Lazy<ASMS.Interfaces.IMail>>();
            lazyModuleHistory = Container.Resolve<Lazy<ASMS.Interfaces.IHistory>>();
        }

        /// <summary>
        /// Run task with defined parameters
        /// </summary>
        /// <param name="parameters">The parameters</param>
        protected override void RunTask(Dictionary<string, string> parameters)
        {
            // The run does anything only when the parameters hold a schedule id that parses as an
            // int; a missing key only traces a message and a non-numeric id is skipped without
            // one.
            Trace.WriteLine(string.Format("Case Creator Start. {0}", DateTime.Now.ToString()));
            if (parameters.ContainsKey(Common.Entities.ScheduleInfo.PARAMETER_SCHEDULE_ID))
            {
                int idSchedule = 0;
                if (int.TryParse(parameters[Common.Entities.ScheduleInfo.PARAMETER_SCHEDULE_ID], out idSchedule))
                {
                    // The named mutex combines the full type name, TenantId and schedule id, for
                    // example type name, then ".3.12" for tenant 3 and schedule 12, so overlapping
                    // runs of the same tenant and schedule in any process on the machine do not
                    // poll the same mailbox at once, while different schedules run independently.
                    using (Mutex mutex = new Mutex(false, string.Format("{0}.{1}.{2}", GetType().FullName, TenantId, idSchedule)))
                    {
                        bool isMutexMine = false;
                        try
                        {
                            // Waits only one millisecond; when another holder has the mutex, this
                            // run is skipped rather than queued.
                            isMutexMine = mutex.WaitOne(1);
                            if (isMutexMine)
                            {
                                Trace.WriteLine(string.Format("Case Creator takes mutex{1}. {0}", DateTime.Now.ToString(), string.Format("{0}.{1}.{2}", GetType().FullName, TenantId, idSchedule)));
                                // A missing, inactive or script-less configuration ends the run
                                // with no mail read.
                                config = mailModule.GetbySchedule(idSchedule);
                                if (config != null)
                                {
                                    if (config.IsActive)
                                    {
                                        if (config.ScriptId.HasValue)
                                        {
                                            script = mailModule.GetScript(config.ScriptId.Value);
                                            if (script != null)
                                            {
                                                Trace.WriteLine(string.Format("Case Creator start. {0}. EMAIL {1}", DateTime.Now.ToString(), config.Name));
                                                // Filters are reloaded each run, with 0 selecting
                                                // include filters and 1 exclude filters;
                                                // ProcessEmail reads them through InIncludeList and
                                                // InExcludeList.
                                                includeList = mailModule.ListFilter(config.Id, 0);
                                                excludeList = mailModule.ListFilter(config.Id, 1);

                                                // Protocol values other than POP3 and IMAP fall
                                                // through and no mail is read.
                                                switch (config.Protocol)
                                                {
                                                    case MailProtocol.POP3:
                                                        StartPOP3();
                                                        break;
                                                    case MailProtocol.IMAP:
                                                        StartIMAP();
                                                        break;
                                                }

                                                // Saved only when at least one message was processed
                                                // in this run; the next run uses it as the
                                                // received-date cut-off in StartIMAP and StartPOP3.
                                                if (lastExecution.HasValue)
                                                {
                                                    config.LastExecution = lastExecution;
                                                    mailModule.Update(config);
                                                }
                                            }
                                            Trace.WriteLine(string.Format("Case Creator finish. {0}. EMAIL {1}", DateTime.Now.ToString(), config.Name));
                                        }
                                    }
                                }
                            }
                            else
                            {
                                Trace.WriteLine(string.Format("Case Creator cant take mutex. {0}", DateTime.Now.ToString()));
                            }
                        }
                        catch (Exception ex)
                        {
                            // Errors from the lookups or the configuration update go to the
                            // exception handler and the event log; the protocol methods catch
                            // their own errors, so mail failures do not reach here.
                            ExceptionHandler.HandleException(ex, PolicyType.Presentation);
                            eventLog.WriteEntry(string.Format("Case Creator error. {0}", ex.Message), EventLogEntryType.Error);
                        }
                        finally
                        {
                            if (isMutexMine)
                            {
                                // Released only when WaitOne returned true, because releasing a
                                // mutex this thread does not own throws.
                                mutex.ReleaseMutex();
                            }
                        }
                    }
                }
            }
            else
            {
                Trace.WriteLine(string.Format("Case Creator no configuration. {0}", DateTime.Now.ToString()));
            }
            Trace.WriteLine(string.Format("Case Creator Finish. {0}", DateTime.Now.ToString()));
        }
        #endregion

        #region Email
        /// <summary>
        /// Connects, logs in, selects the configured folder and lists every message, then processes
        /// the unlogged ones oldest first. Any exception stops the loop and is written to the event
        /// log; the finally block then purges messages flagged for deletion and disconnects if the
        /// connection is still open.
        /// </summary>
        private void StartIMAP()
        {
            using (Imap imap = new Imap())
            {
                try
                {
                    SslMode ssl = config.Security;

                    Trace.WriteLine(string.Format("Connecting {0} to {1}:{2}...", ssl.ToString(), config.ServerName, config.Port.Value));
                    // Connect to IMAP server.
                    imap.Connect(config.ServerName, config.Port.Value, ssl);

                    // Login to the server.
                    Trace.WriteLine(string.Format("Authorizing as {0}...", config.UserName));
                    imap.Login(config.UserName, config.Password);

                    Trace.WriteLine(string.Format("Selecting folder '{0}'...", config.Folder));
                    // Select a folder.
                    imap.SelectFolder(config.Folder);

                    ImapFolder folder = imap.CurrentFolder;

                    Trace.WriteLine(string.Format("{0} messages found.", folder.TotalMessageCount));

                    Trace.WriteLine("Retrieving message list...");
                    // Get the listing of messages in folder.
                    var list = imap.GetMessageList(ImapListFields.All).ToList();

                    List<MailLogInfo> logs = mailModule.ListLogs();

                    // Keeps messages whose unique id is not in the log and, when LastExecution is
                    // set, that were received strictly after it. Example: LastExecution 10:00 and
                    // unlogged messages received at 09:59, 10:00 and 10:05 leave only 10:05.
                    // Ascending order makes lastExecution end at the newest processed message.
                    foreach (ImapMessageInfo messageInfo in list.Where(x => !logs.Select(y => y.UniqueId).Contains(x.UniqueId) && (config.LastExecution.HasValue ? x.ReceivedDate.LocalTime > config.LastExecution.Value : true)).ToList().OrderBy(x => x.ReceivedDate.LocalTime))
                    {
                        // Fetching by sequence number works through the loop because DeleteMessage
                        // only flags a message; the Purge in the finally block removes flagged
                        // messages after the loop.
                        var message = imap.GetMailMessage(messageInfo.SequenceNumber);

                        // Second duplicate check by Message-ID header, for a message logged
                        // without this server's unique id; such a message is not processed again,
                        // and its log is completed below.
                        MailLogInfo log = logs.Find(x => message.MessageId != null && x.MessageId == message.MessageId.Id);

                        if (log == null)
                        {
                            // EnvelopeId carries the server unique id into AddLog, which stores it
                            // as the log's UniqueId.
                            message.EnvelopeId = messageInfo.UniqueId;
                            var id = ProcessEmail(message);
                            // ProcessEmail returns 1 for a reply note, the new item id for a case,
                            // and 0 when nothing was created, so only messages with a positive
                            // result move lastExecution and are deleted.
                            if (id > 0)
                            {
                                lastExecution = messageInfo.ReceivedDate.LocalTime;
                                if (config.DeleteEmails)
                                {
                                    Trace.WriteLine(string.Format("Delete MailBox: Subject = {0}.", message.Subject));
                                    imap.DeleteMessage(messageInfo.SequenceNumber);
                                }
                            }
                        }
                        else
                        {
                            // Backfills the unique id and configuration on an older log entry so
                            // the unique-id filter skips this message before download on the next
                            // run.
                            if (string.IsNullOrWhiteSpace(log.UniqueId) || !log.ConfigId.HasValue)
                            {
                                log.UniqueId = messageInfo.UniqueId;
                                log.ConfigId = config.Id;
                                mailModule.UpdateLog(log);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    eventLog.WriteEntry(string.Format("Case Creator error. {0}", ex.Message), EventLogEntryType.Error);
                }
                finally
                {
                    if (imap.IsConnected)
                    {
                        // Purge removes the messages flagged by DeleteMessage before the session
                        // ends.
                        imap.Purge();
                        imap.Disconnect();
                    }
                }
            }
        }

        /// <summary>
        /// POP3 variant of StartIMAP: there is no folder, the list holds only sequence numbers and
        /// unique ids, so the received-date cut-off is checked after each message is downloaded.
        /// Errors stop the loop and are logged; the finally block disconnects if still connected.
        /// </summary>
        private void StartPOP3()
        {
            using (Pop3 pop3 = new Pop3())
            {
                try
                {
                    SslMode ssl = config.Security;

                    Trace.WriteLine(string.Format("Connecting {0} to {1}:{2}...", ssl.ToString(), config.ServerName, config.Port.Value));
                    pop3.Connect(config.ServerName, config.Port.Value, ssl);

                    Trace.WriteLine(string.Format("Authorizing as {0}...", config.UserName));
                    pop3.Login(config.UserName, config.Password);

                    Trace.WriteLine(string.Format("{0} messages found.", pop3.GetMessageCount()));

                    Trace.WriteLine("Retrieving message list...");
                    List<Pop3MessageInfo> list = pop3.GetMessageList(Pop3ListFields.IdAndUid).ToList();

                    List<MailLogInfo> logs = mailModule.ListLogs();

                    Pop3MessageInfo messageInfo;

                    List<Pop3MessageInfo> items = list.Where(x => !logs.Select(y => y.UniqueId).Contains(x.UniqueId)).ToList();

                    // Walks the unlogged messages from the end of the list to the start. Each
                    // processed message overwrites lastExecution, so with items A, B and C
                    // processed as C, B, A, the value saved is the received time of A.
                    for (int j = items.Count - 1; j >= 0; j--) 
                    {
                        messageInfo = items[j];
                        var mailmessage = pop3.GetMailMessage(messageInfo.SequenceNumber);

                        MailLogInfo log = logs.Find(x => mailmessage.MessageId != null && x.MessageId == mailmessage.MessageId.Id);

                        if (log == null)
                        {
                            if (config.LastExecution.HasValue)
                            {
                                // A message without a received date, or not received after
                                // LastExecution, is skipped without a log entry, so it is listed
                                // and downloaded again on later runs.
                                if (mailmessage.ReceivedDate == null || !(mailmessage.ReceivedDate.LocalTime > config.LastExecution.Value))
                                {
                                    continue;
                                }
                            }

                            mailmessage.EnvelopeId = messageInfo.UniqueId;
                            var id = ProcessEmail(mailmessage);
                            if (id > 0)
                            {
                                lastExecution = mailmessage.ReceivedDate.LocalTime;
                                if (config.DeleteEmails)
                                {
                                    Trace.WriteLine(string.Format("Delete MailBox: Subject = {0}.", mailmessage.Subject));
                                    // Under POP3 a deleted message is only marked during the
                                    // session and removed when the session ends normally, so the
                                    // sequence numbers of the remaining messages stay valid in
                                    // this loop.
                                    pop3.Delete(messageInfo.SequenceNumber);
                                }
                            }
                        }
                        else
                        {
                            if (string.IsNullOrWhiteSpace(log.UniqueId) || !log.ConfigId.HasValue)
                            {
                                log.UniqueId = messageInfo.UniqueId;
                                log.ConfigId = config.Id;
                                mailModule.UpdateLog(log);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    eventLog.WriteEntry(string.Format("Case Creator error. {0}", ex.Message), EventLogEntryType.Error);
                }
                finally
                {
                    if (pop3.IsConnected)
                    {
                        pop3.Disconnect(false);    
                    }
                }
            }
        }

        /// <summary>
        /// Records an inbound message against the item it produced or was added to; the later
        /// unique-id and Message-ID checks in the protocol methods rely on these records. Callers
        /// only reach this after ProcessEmail has checked that MessageId is not null, and the
        /// unique id comes from EnvelopeId set by the protocol methods.
        /// </summary>
        private void AddLog(MailMessage message, DateTime now, int itemId, RenlazaType itemType)
        {
            MailLogInfo log = new MailLogInfo();
            log.Type = MailLogInfoType.Inbox;
            log.MessageId = message.MessageId.Id;
            log.ItemId = itemId;
            log.ItemType = itemType;
            log.Subject = message.Subject;
            log.Created = now;
            log.Arrived = message.ReceivedDate.LocalTime;
            log.UniqueId = message.EnvelopeId;
            log.ConfigId = config.Id;
            mailModule.AddLog(log);
        }

        /// <summary>
        /// Returns 0 for a null message or one without a Message-ID, for a subject rejected by the
        /// filters, for an item that was not saved, or on an error before a result was set.
        /// Attachments are saved under a fresh folder named by a GUID in "N" format, 32 hex digits
        /// with no dashes, inside an Attach folder next to the executing assembly.
        /// </summary>
        private int ProcessEmail(MailMessage message)
        {
            int idItemProcesed = 0;
            if (message != null && message.MessageId != null)
            {
                Trace.WriteLine(string.Format("Download message {0}.", message.Subject));
                string pathFileDownload = GetPathExecute() + "\\Attach\\" + Guid.NewGuid().ToString("N");
                try
                {
                    DateTime now = DateTime.Now;
                    bool isConsolidate = false;
                    // Only the first In-Reply-To id is looked up; a reply to a logged outbound
                    // mail becomes a note on that mail's item, while replies to inbound logs or to
                    // unknown ids go on to case creation.
                    if (message.InReplyTo.Count > 0)
                    {
                        MailLogInfo log = mailModule.GetLog(message.InReplyTo[0].Id);
                        if (log != null)
                        {
                            if (log.Type == MailLogInfoType.Outbox)
                            {
                                isConsolidate = true;
                                // Note author is the first user found for the sender's address,
                                // else the script's CustomerId, whose Value is read only in that
                                // case.
                                var customerId = GetCustomer(message);

                                string bodyText = message.BodyHtml;
                                string cleanedBodyText = "";
                                
                                string plainTextBody = message.BodyText;

                                var regxOptions = RegexOptions.IgnoreCase | RegexOptions.Singleline;

                                // Keeps only the content between the body tags; Singleline lets
                                // the dot cross line breaks and the greedy group runs to the last
                                // closing tag. With no match the note description stays empty,
                                // while the plain text body is stored separately.
                                var regexBodyTag = new Regex(@"<body(?:\s[^>]*)?>(?<theBody>.*)</body>", regxOptions);
                                var matchs = regexBodyTag.Match(bodyText);
                                if (matchs.Success)
                                {
                                    cleanedBodyText = matchs.Groups["theBody"].Value;
                                }

                                HistoryInfo history = new HistoryInfo()
                                {
                                    ItemType = log.ItemType,
                                    Description = cleanedBodyText,
                                    ItemId = log.ItemId,
                                    Type = ASMS.Entities.NoteType.InternalMessage,
                                    Visible = true,
                                    UserId = customerId ?? script.CustomerId.Value,
                                    DescriptionNoHtml=plainTextBody
                                };
                                moduleHistory.AddNote(history, now, false);
                                AddLog(message, now, log.ItemId, log.ItemType);
                                // Reply notes report 1 rather than an item id, enough for the
                                // callers' positive-result check.
                                idItemProcesed = 1;
                            }
                        }
                    }

                    // A new case is made only when the subject passes the include filters and
                    // matches no exclude filter.
                    if (!isConsolidate)
                    {
                        if (InIncludeList(message.Subject))
                        {
                            if (!InExcludeList(message.Subject))
                            {
                                var item = GetItem(message);
                                itemModule.Add(item);

                                // A positive Id after Add is taken as the sign that the item was
                                // saved; otherwise no log, attachments or upload follow and the
                                // result stays 0.
                                if (item.Id > 0)
                                {
                                    eventLog.WriteEntry(string.Format("Case Create {0}. EMail Message {1}", item.Id, message.Subject), EventLogEntryType.Information);
                                    AddLog(message, now, item.Id, item.Type);
                                    idItemProcesed = item.Id;
                                    // Linked resources and attachments are saved one by one, each
                                    // in its own try, so one failing file is logged and the others
                                    // are still saved; file names go through ParcerFileName first.
                                    for (int i = 0; i < message.Resources.Count; i++)
                                    {
                                        try
                                        {
                                            var att = message.Resources[i];
                                            DirectoryExist(pathFileDownload);
                                            att.Save(pathFileDownload + "\\" + ParcerFileName(Path.GetFileName(att.FileName)));
                                        }
                                        catch (Exception exRes)
                                        {
                                            string strFaulttext = string.Format("Case Creator error Attachment FileName {0}. Error {1} ", message.MessageId, exRes.Message);
                                            eventLog.WriteEntry(strFaulttext, EventLogEntryType.Error);
                                        }
                                    }

                                    for (int i = 0; i < message.Attachments.Count; i++)
                                    {
                                        try
                                        {
                                            var att = message.Attachments[i];
                                            DirectoryExist(pathFileDownload);
                                            att.Save(pathFileDownload + "\\" + ParcerFileName(Path.GetFileName(att.FileName)));
                                        }
                                        catch (Exception exAtt)
                                        {
                                            string strFaulttext = string.Format("Case Creator error Attachment FileName {0}. Error {1} ", message.MessageId, exAtt.Message);
                                            eventLog.WriteEntry(strFaulttext, EventLogEntryType.Error);
                                        }
                                    }

                                    if (!string.IsNullOrEmpty(pathFileDownload))
                                    {
                                        // Creating the folder here lets GetFiles run even when no
                                        // file was saved; each saved file is uploaded to the new
                                        // item and the folder is then removed.
                                        DirectoryExist(pathFileDownload);
                                        string[] fileEntries = Directory.GetFiles(pathFileDownload, "*.*");
                                        foreach (string fileName in fileEntries)
                                        {
                                            WriteToFile(fileName, item.Id, item.Type);
                                        }
                                        DeleteAllFile(pathFileDownload);
                                    }
                                }
                            }
                            else
                            {
                                Trace.WriteLine(string.Format("Rules MailBox: Subject = {0}.", message.Subject));
                            }
                        }
                        else
                        {
                            Trace.WriteLine(string.Format("Rules MailBox: Subject = {0}.", message.Subject));
                        }
                    }
                }
                catch (Exception ex)
                {
                    // On any error the temporary folder is removed; the result keeps whatever was
                    // set before the exception, so a case already saved and logged still reports
                    // its id.
                    DeleteAllFile(pathFileDownload);
                    string strFaulttext = string.Format("Case Creator error {0}", ex.Message);
                    eventLog.WriteEntry(strFaulttext);
                }
            }
            return idItemProcesed;
        }

        /// <summary>
        /// Looks up users by the first sender address and returns the Id of the first match, or
        /// null when the search returns null or an empty list; the message needs at least one From
        /// entry.
        /// </summary>
        private int? GetCustomer(MailMessage message)
        {
            int? CustomerId = null;
            var Users = userModule.SearchAll(message.From[0].Address);
            if (Users != null)
            {
                if (Users.Count > 0)
                {
                    CustomerId = Users[0].Id;
                }
            }
            return CustomerId;
        }

        /// <summary>
        /// Builds an unsaved item from the script, replacing the template's tokens with message
        /// data. Without a script the item is returned empty; an exception is logged and the item
        /// is returned as filled up to that point.
        /// </summary>
        private ItemOpened GetItem(MailMessage message)
        {
            ItemOpened item = new ItemOpened();
            try
            {
                if (script != null)
                {
                    item.CustomerId = GetCustomer(message);
                    if (!item.CustomerId.HasValue)
                    {
                        item.CustomerId = script.CustomerId;
                    }
                    item.AuthorEmail = message.From[0].Address;
                    item.CreatedDate = message.Date.LocalTime;

                    string strCC = string.Empty;
                    // Each pass overwrites strCC, so after the loop it holds the text of the last
                    // CC entry only, or stays empty when there is no CC.
                    for (int i = 0; i <= message.CC.Count - 1; i++)
                    {
                        strCC = message.CC[i].ToString();
                    }

                    string strDescriptionBase = script.Description ?? "";
                    strDescriptionBase = ReplaceTextTemplate(strDescriptionBase, "{{CC}}", strCC);

                    strCC = string.Empty;
                    // The From token gets one line per sender listing display name, address, host
                    // and user, ending with a line break tag.
                    for (int i = 0; i < message.From.Count; i++)
                    {
                        strCC = strCC + "From: " + message.From[i].DisplayName + " - Address: " + message.From[i].Address + " - Host: " + message.From[i].Host + " - User: " + message.From[i].User + "<br>";
                    }

                    strDescriptionBase = ReplaceTextTemplate(strDescriptionBase, "{{From}}", strCC);
                    strDescriptionBase = ReplaceTextTemplate(strDescriptionBase, "{{Date}}", message.Date.ToString());
                    strDescriptionBase = ReplaceTextTemplate(strDescriptionBase, "{{Subject}}", message.Subject);
                    strDescriptionBase = ReplaceTextTemplate(strDescriptionBase, "{{To}}", message.To.ToString());
                    strDescriptionBase = ReplaceTextTemplate(strDescriptionBase, "{{MessageId}}", message.MessageId.ToString());

                    string strFiles = string.Empty;
                    for (int i = 0; i < message.Resources.Count; i++)
                    {
                        LinkedResource att = message.Resources[i];
                        strFiles = strFiles + att.FileName + "<br>";
                    }

                    for (int i = 0; i < message.Attachments.Count; i++)
                    {
                        Attachment att = message.Attachments[i];
                        strFiles = strFiles + att.FileName + "<br>";
                    }

                    strDescriptionBase = ReplaceTextTemplate(strDescriptionBase, "{{Files}}", strFiles);
                    strDescriptionBase = ReplaceTextTemplate(strDescriptionBase, "{{Priority}}", message.Priority.ToString());

                    // HTML body is preferred over plain text; either is wrapped in a pre element.
                    if (!string.IsNullOrEmpty(message.BodyHtml))
                    {
                        strDescriptionBase = ReplaceTextTemplate(strDescriptionBase, "{{Body}}", "<pre>" + message.BodyHtml + "</pre>");
                    }
                    else
                    {
                        strDescriptionBase = ReplaceTextTemplate(strDescriptionBase, "{{Body}}", "<pre>" + message.BodyText + "</pre>");
                    }

                    // Classification, author, state, type and urgency come from the script, not
                    // from the message.
                    item.RegistryTypeId = script.RegistryTypeId;
                    item.ProjectId = script.ProjectId;
                    item.CategoryId = script.CategoryId;
                    item.ServiceId = script.ServiceId;
                    item.AuthorId = script.AuthorId;
                    item.StateId = script.StatusId;
                    item.Description = strDescriptionBase;
                    item.Type = script.Type;
                    item.UrgencyId = script.UrgencyId;
                    item.Subject = message.Subject;
                }
            }
            catch (Exception ex)
            {
                string strFaulttext = string.Format("Case Creator error Plugin Template. {0}", ex.Message);
                ExceptionHandler.HandleException(ex, PolicyType.Business);
                eventLog.WriteEntry(strFaulttext, EventLogEntryType.Error);
            }
            return item;
        }
        #endregion

        #region General
        /// <summary>
        /// Uses the token as a regular expression pattern, so every occurrence is replaced; in
        /// tokens such as "{{CC}}" the braces do not form a quantifier and match literally.
        /// </summary>
        private string ReplaceTextTemplate(string strTextBase, string sPattern, string strDescriptionBase)
        {
            strTextBase = Regex.Replace(strTextBase, sPattern, strDescriptionBase);
            return strTextBase;
        }

        /// <summary>
        /// Uploads a saved file into a ServiceDesk path by item type and id, for example an
        /// incident with id 42 goes to "ServiceDesk/Incidents/42"; types not listed leave an empty
        /// segment, "ServiceDesk//42". Upload errors are handled here and not rethrown, so the next
        /// file is still uploaded.
        /// </summary>
        private void WriteToFile(string strPath, int caseId, RenlazaType type)
        {
            try
            {
                string strfolder = "";
                switch (type)
                {
                    case RenlazaType.CreateChange:
                        strfolder = "Changes"; break;
                    case RenlazaType.CreateIncident:
                        strfolder = "Incidents"; break;
                    case RenlazaType.CreateProblem:
                        strfolder = "Problems"; break;
                    case RenlazaType.CreateServiceCall:
                        strfolder = "ServiceCalls"; break;
                    case RenlazaType.CreateTask:
                        strfolder = "Tasks"; break;
                    case RenlazaType.CreateService:
                        strfolder = "Services"; break;
                    case RenlazaType.CreateSLA:
                        strfolder = "SLAs"; break;
                    case RenlazaType.CreateSolution:
                        strfolder = "Solutions"; break;
                    default:
                        break;
                }

                fileModule.UploadFile(strPath, "Mail Attachment", "ServiceDesk/" + strfolder + "/" + caseId.ToString());
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(ex, PolicyType.Business);
            }
        }

        private string GetPathExecute()
        {
            // Folder of the running assembly, base of the temporary attachment folders.
            return Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
        }

        private void DirectoryExist(string directoryName)
        {
            DirectoryInfo di = new DirectoryInfo(directoryName);

            // Creates the folder only when it does not exist yet.
            if (!di.Exists)
            {
                di.Create();
            }
        }

        /// <summary>
        /// Removes each file first because Directory.Delete without the recursive flag requires an
        /// empty folder; a missing folder is a no-op.
        /// </summary>
        private void DeleteAllFile(string pathFile)
        {
            if (!Directory.Exists(pathFile))
            {
                return;
            }
            string[] fileEntries = Directory.GetFiles(pathFile, "*.*");
            foreach (string fileName in fileEntries)
            {
                System.IO.FileInfo info = new System.IO.FileInfo(fileName);
                info.Delete();
            }
            Directory.Delete(pathFile);
        }

        /// <summary>
        /// Replaces accented Spanish vowels and ñ with plain letters and spaces with underscores,
        /// for example "Informe año.pdf" becomes "Informe_ano.pdf", before the name is joined to
        /// the temporary folder path.
        /// </summary>
        private string ParcerFileName(string strFileName)
        {
            strFileName = ReplaceTextTemplate(strFileName, "ó", "o");
            strFileName = ReplaceTextTemplate(strFileName, "Ó", "O");
            strFileName = ReplaceTextTemplate(strFileName, "á", "a");
            strFileName = ReplaceTextTemplate(strFileName, "Á", "A");
            strFileName = ReplaceTextTemplate(strFileName, "é", "e");
            strFileName = ReplaceTextTemplate(strFileName, "É", "E");
            strFileName = ReplaceTextTemplate(strFileName, "í", "i");
            strFileName = ReplaceTextTemplate(strFileName, "Í", "I");
            strFileName = ReplaceTextTemplate(strFileName, "ú", "u");
            strFileName = ReplaceTextTemplate(strFileName, "Ú", "U");
            strFileName = ReplaceTextTemplate(strFileName, "Ñ", "N");
            strFileName = ReplaceTextTemplate(strFileName, "ñ", "n");
            strFileName = ReplaceTextTemplate(strFileName, " ", "_");
            strFileName = strFileName.Trim();
            return strFileName;
        }
        #endregion

        #region Filter
        /// <summary>
        /// Match mode chosen from asterisks at the ends of a filter text.
        /// </summary>
        private enum FilterDirection
        {
            Starting = 1,
            Ending = 2,
            All = 3,
            Exact = 4
        }

        /// <summary>
        /// Strips the asterisks from the filter and returns the mode: "*abc*" gives "abc" and All,
        /// "*abc" gives "abc" and Ending, "abc*" gives "abc" and Starting, and "abc" stays as it is
        /// with Exact.
        /// </summary>
        private int GetOption(ref string filter)
        {
            if (filter.StartsWith("*", StringComparison.OrdinalIgnoreCase) && filter.EndsWith("*", StringComparison.OrdinalIgnoreCase))
            {
                filter = filter.Remove(0, 1);
                filter = filter.Remove(filter.Length - 1, 1);
                return (int)FilterDirection.All;
            }

            if (filter.StartsWith("*", StringComparison.OrdinalIgnoreCase))
            {
                filter = filter.Remove(0, 1);
                return (int)FilterDirection.Ending;
            }

            if (filter.EndsWith("*", StringComparison.OrdinalIgnoreCase))
            {
                filter = filter.Remove(filter.Length - 1, 1);
                return (int)FilterDirection.Starting;
            }

            return (int)FilterDirection.Exact;
        }

        /// <summary>
        /// Subject filters of the current configuration; replaced in RunTask before any message is
        /// processed.
        /// </summary>
        private List<MailFilterInfo> includeList = new List<MailFilterInfo>();
        private List<MailFilterInfo> excludeList = new List<MailFilterInfo>();

        /// <summary>
        /// True when any include filter matches, comparing without regard to case. In Exact mode a
        /// subject that merely contains the filter also matches, so the filter "Alert" accepts "Re:
        /// Alert raised". The loop checks every filter, but one match is enough.
        /// </summary>
        private bool InIncludeList(string subject)
        {
            bool isFind = false;
            int option = 0;
            string filter = string.Empty;
            foreach (MailFilterInfo info in includeList)
            {
                filter = info.Text;
                option = GetOption(ref filter);
                switch (option)
                {
                    case (int)FilterDirection.Starting:
                        if (subject.StartsWith(filter, StringComparison.OrdinalIgnoreCase))
                        {
                            isFind = true;
                        }
                        break;
                    case (int)FilterDirection.Ending:
                        if (subject.EndsWith(filter, StringComparison.OrdinalIgnoreCase))
                        {
                            isFind = true;
                        }
                        break;
                    case (int)FilterDirection.All:
                        if (subject.IndexOf(filter, StringComparison.OrdinalIgnoreCase) >= 0)
                        {
                            isFind = true;
                        }
                        break;
                    case (int)FilterDirection.Exact:
                        if (subject.ToUpper() == filter.ToUpper())
                        {
                            isFind = true;
                        }
                        else if (subject.ToUpper().Contains(filter.ToUpper()))
                        {
                            isFind = true;
                        }
                        break;
                    default:
                        break;
                }
            }

            // With no include filters every subject passes.
            if (includeList.Count == 0)
                isFind = true;

            return isFind;
        }

        /// <summary>
        /// True when any exclude filter matches, ignoring case. Unlike the include check, Exact
        /// mode here needs the whole subject to equal the filter; an empty list excludes nothing.
        /// </summary>
        private bool InExcludeList(string subject)
        {
            bool isFind = false;

            int option = 0;
            string filter = string.Empty;

            foreach (MailFilterInfo info in excludeList)
            {
                filter = info.Text;
                option = GetOption(ref filter);
                switch (option)
                {
                    case (int)FilterDirection.Starting:
                        if (subject.StartsWith(filter, StringComparison.OrdinalIgnoreCase))
                        {
                            isFind = true;
                        }
                        break;
                    case (int)FilterDirection.Ending:
                        if (subject.EndsWith(filter, StringComparison.OrdinalIgnoreCase))
                        {
                            isFind = true;
                        }
                        break;
                    case (int)FilterDirection.All:
                        if (subject.IndexOf(filter, StringComparison.OrdinalIgnoreCase) >= 0)
                        {
                            isFind = true;
                        }
                        break;
                    case (int)FilterDirection.Exact:
                        if (subject.ToUpper() == filter.ToUpper())
                        {
                            isFind = true;
                        }
                        break;
                    default:
                        break;
                }
            }
            return isFind;
        }
        #endregion

        #endregion
    }
}
