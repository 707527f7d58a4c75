using Renlaza.QUAMELIO.Data.Access;
using Renlaza.QUAMELIO.Data.Context;
using Renlaza.QUAMELIO.Entities;
using Renlaza.ASMS.Exceptions;
using Renlaza.Common.Entities;
using Renlaza.Common.Interfaces;
using Rebex.Mail;
using Rebex.Net;
using System;
using System.Collections.Generic;
using System.Net.Mail;
using System.Security.Permissions;

namespace Renlaza.QUAMELIO.Business.Rules
{
    /// <summary>
    /// Rule class.
    /// Implements the Mail interface.
    /// </summary>
    public class Mail : Interfaces.IMail
    {
        #region Variable
        /// <summary>
        /// Defines the data source.
        /// </summary>        
        private readonly QUAMELIOContext context;
        /// <summary>
        /// Lazy variable for Mail module configuration.
        /// </summary>
        private readonly Lazy<MailConfigDAO> lazyModuleConfig;
        /// <summary>
        /// Lazy variable for Mail module filter.
        /// </summary>
        private readonly Lazy<MailFilterDAO> lazyModuleFilter;
        /// <summary>
        /// Lazy variable for Mail module log.
        /// </summary>
        private readonly Lazy<MailLogDAO> lazyModuleLog;
        /// <summary>
        /// Lazy variable for Mail module script.
        /// </summary>
        private readonly Lazy<MailScriptDAO> lazyModuleScript;
        /// <summary>
        /// Lazy variable for Mail module schedule.
        /// </summary>
        private readonly Lazy<ISchedule> lazyModuleSchedule;
        /// <summary>
        /// Define the mail configuration module.
        /// </summary>
        private MailConfigDAO moduleConfig { get { return this.lazyModuleConfig.Value; } }
        /// <summary>
        /// Define the mail filter module.
        /// </summary>
        private MailFilterDAO moduleFilter { get { return this.lazyModuleFilter.Value; } }
        /// <summary>
        /// Define the mail module log.
        /// </summary>
        private MailLogDAO moduleLog { get { return this.lazyModuleLog.Value; } }
        /// <summary>
        /// Define Mail module Script.
        /// </summary>
        private MailScriptDAO moduleScript { get { return this.lazyModuleScript.Value; } }
        /// <summary>
        /// Define Mail module Schedule.
        /// </summary>
        private ISchedule moduleSchedule { get { return this.lazyModuleSchedule.Value; } }
        #endregion
        /// <summary>
        /// Initializes a new instance of the <see cref="Mail" /> class.
        /// </summary>
        /// <param name="_context">The context.</param>
        /// <param name="_lazyModuleConfig">The lazymoduleconfig.</param>
        /// <param name="_lazyModuleFilter">The lazymodulefilter.</param>
        /// <param name="_lazyModuleLog">The lazymodulelog.</param>
        /// <param name="_lazyModuleScript">The script lazy module.</param>        
        /// <param name="_lazyModuleSchedule">The schedule lazy module.</param>
        public Mail(QUAMELIOContext _context, Lazy<MailConfigDAO> _lazyModuleConfig, Lazy<MailFilterDAO> _lazyModuleFilter
            , Lazy<MailLogDAO> _lazyModuleLog, Lazy<MailScriptDAO> _lazyModuleScript, Lazy<ISchedule> _lazyModuleSchedule)
        {
            // The DAOs and the schedule module are wrapped in Lazy, so each one is created only
            // when a method first uses it.
            context = _context;
            lazyModuleConfig = _lazyModuleConfig;
            lazyModuleFilter = _lazyModuleFilter;
            lazyModuleLog = _lazyModuleLog;
            lazyModuleScript = _lazyModuleScript;
            lazyModuleSchedule = _lazyModuleSchedule;
        }
        #region Main
        /// <summary>
        /// Adds the specified item.
        /// </summary>
        /// <param name="item">The item.</param>
        [ExceptionCallHandler(Common.Exceptions.PolicyType.LogAndWrap)]
        [PrincipalPermissionAttribute(SecurityAction.Demand, Role = "InboundServers.Add")]
        public void Add(MailConfigInfo item)
        {
            if (item.Schedule != null)
            {
                // The schedule is created first so its generated Id can be stored on the
                // configuration before that is saved. If Create returns null, the configuration is
                // saved with whatever ScheduleId it already had.
                var schedule = moduleSchedule.Create(item.Schedule);
                if (schedule != null)
                    item.ScheduleId = schedule.Id;
            }
            this.moduleConfig.Add(item);
        }
        /// <summary>
        /// Updates the specified item.
        /// </summary>
        /// <param name="item">The item.</param>
        [ExceptionCallHandler(Common.Exceptions.PolicyType.LogAndWrap)]
        [PrincipalPermissionAttribute(SecurityAction.Demand, Role = "InboundServers.Update")]
        public void Update(MailConfigInfo item)
        {
            if (item.Schedule != null)
            {
                // An Id above zero marks a schedule that already exists, so it is updated in place
                // and ScheduleId is kept. Zero or a negative Id means a new schedule to create and
                // link.
                if (item.Schedule.Id > 0)
                {
                    moduleSchedule.Update(item.Schedule);
                }
                else
                {
                    var schedule = moduleSchedule.Create(item.Schedule);
                    // If Create returns null, ScheduleId keeps its previous value.
                    if (schedule != null)
                        item.ScheduleId = schedule.Id;
                }
            }
            this.moduleConfig.Update(item);
        }
        /// <summary>
        /// Deletes the specified identifier.
        /// </summary>
        /// <param name="id">The identifier.</param>
        [ExceptionCallHandler(Common.Exceptions.PolicyType.LogAndWrap)]
        [PrincipalPermissionAttribute(SecurityAction.Demand, Role = "InboundServers.Delete")]
        public void Delete(int id)
        {
            // The schedule id is read before the configuration is deleted, because the deleted
            // entity may no longer be usable afterwards.
            var config = this.moduleConfig.GetObject(id);
            int? scheduleId = null;
            if (config != null)
            {
                scheduleId = config.ScheduleId;
                this.moduleConfig.Delete(config);
            }
            // The schedule is removed only after the configuration that points to it is gone. An
            // unknown id deletes nothing, and a configuration without a schedule leaves the
            // schedules untouched.
            if (scheduleId.HasValue)
                moduleSchedule.Delete(scheduleId.Value);
        }
        /// <summary>
        /// Adds the filter.
        /// </summary>
        /// <param name="valueItem">The value item.</param>
        [ExceptionCallHandler(Common.Exceptions.PolicyType.LogAndWrap)]
        public void AddFilter(MailFilterInfo valueItem)
        {
            // Filter operations have no role demand, unlike the configuration and script
            // operations.
            this.moduleFilter.Add(valueItem);
        }
        /// <summary>
        /// Updates the filter.
        /// </summary>
        /// <param name="valueItem">The value item.</param>
        [ExceptionCallHandler(Common.Exceptions.PolicyType.LogAndWrap)]
        public void UpdateFilter(MailFilterInfo valueItem)
        {
            this.moduleFilter.Update(valueItem);
        }
        /// <summary>
        /// Deletes the filter.
        /// </summary>
        /// <param name="intItem">The int item.</param>
        [ExceptionCallHandler(Common.Exceptions.PolicyType.LogAndWrap)]
        public void DeleteFilter(int intItem)
        {
            this.moduleFilter.Delete(intItem);
        }
        /// <summary>
        /// Gets the object.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <returns></returns>
        [ExceptionCallHandler(Common.Exceptions.PolicyType.LogAndWrap)]
        [PrincipalPermissionAttribute(SecurityAction.Demand, Role = "InboundServers.GetObject")]
        public MailConfigInfo GetObject(int id)
        {
            var result = this.moduleConfig.GetObject(id);
            if (result != null)
            {
                // The stored configuration carries only ScheduleId, so the Schedule object is
                // loaded here. A configuration without a schedule is returned with Schedule as it
                // came from the store.
                if (result.ScheduleId.HasValue)
                    result.Schedule = moduleSchedule.Get(result.ScheduleId.Value);
            }
            return result;
        }
        /// <summary>
        /// Gets the mail configuration by schedule.
        /// </summary>
        /// <param name="scheduleId">The schedule identifier.</param>
        /// <returns></returns>
        [ExceptionCallHandler(Common.Exceptions.PolicyType.LogAndWrap)]
        public MailConfigInfo GetbySchedule(int scheduleId)
        {
            return moduleConfig.GetbySchedule(scheduleId);
        }
        /// <summary>
        /// Lists all mail configurations.
        /// </summary>
        /// <returns></returns>
        [ExceptionCallHandler(Common.Exceptions.PolicyType.LogAndWrap)]
        public List<MailConfigInfo> List()
        {
            return this.moduleConfig.List();
        }
        /// <summary>
        /// Listfilters the specified cnf identifier.
        /// </summary>
        /// <param name="cnfId">The CNF identifier.</param>
        /// <param name="intFilterType">Type of the int filter.</param>
        /// <returns></returns>
        [ExceptionCallHandler(Common.Exceptions.PolicyType.LogAndWrap)]
        public List<MailFilterInfo> ListFilter(int cnfId, int intFilterType)
        {
            // Filters are listed for one configuration and one filter type; both values are passed
            // to the DAO unchanged.
            return this.moduleFilter.List(cnfId, intFilterType);
        }
        /// <summary>
        /// Tests the specified item.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="Error">The error.</param>
        /// <returns></returns>
        public bool Test(MailConfigInfo item, out string Error)
        {
            // Test, TestIMAP, TestPOP3 and ListFolder carry no ExceptionCallHandler. Their
            // failures reach the caller through the return value and Error, not as exceptions.
            bool isOk = false;
            Error = string.Empty;
            // Only POP3 and IMAP are tested. Any other protocol returns false with an empty Error.
            if (item.Protocol == MailProtocol.POP3)
            {
                isOk = TestPOP3(item, out Error);
            }
            else if (item.Protocol == MailProtocol.IMAP)
            {
                isOk = TestIMAP(item, out Error);
            }
            return isOk;
        }
        /// <summary>
        /// Tests the imap.
        /// </summary>
        /// <param name="config">The config.</param>
        /// <param name="Error">The error.</param>
        /// <returns></returns>
        private bool TestIMAP(MailConfigInfo config, out string Error)
        {
            Imap imap = new Imap();
            bool isOk = false;
            Error = string.Empty;
            try
            {
                var imapSecurity = config.Security;
                TlsParameters parameters = null;
                // TLS parameters are built only when a secured mode is chosen, with CommonName set
                // to the server name used to connect. For None, null parameters are passed.
                if (imapSecurity != ImapSecurity.None)
                {
                    parameters = new TlsParameters();
                    parameters.CommonName = config.ServerName;
                }
                // A null Port throws here, and the exception ends up in the catch below as an
                // error message.
                imap.Connect(config.ServerName, config.Port.Value, parameters, imapSecurity);
                // The progress lines are HTML, joined with <br>, and the same out string is used
                // for success and failure output. This line is written only after Connect has
                // returned.
                Error += string.Format("Connecting {0} to {1}:{2}...", imapSecurity.ToString(), config.ServerName, config.Port.Value) + " <br>";
                Error += string.Format("Authorizing as {0}...", config.UserName) + " <br>";
                imap.Login(config.UserName, config.Password); //user name and password       
                // The message count shown is taken from the Inbox folder only.
                imap.SelectFolder("Inbox");
                ImapFolder selectedFolder = imap.CurrentFolder;
                Error += string.Format("{0} messages found.", selectedFolder.TotalMessageCount) + " <br>";
                Error += string.Format("Successful connection ") + " <br>";
                isOk = true;
            }
            catch (Exception e)
            {
                // On failure the progress text is replaced, not appended to, so only the exception
                // message is returned.
                Error = "Error:  <br>";
                Error += e.Message + " <br>";
            }
            finally
            {
                // Disconnect and Dispose run on every path, including when Connect failed.
                imap.Disconnect();
                imap.Dispose();
            }
            return isOk;
        }
        /// <summary>
        /// Tests the pop3.
        /// </summary>
        /// <param name="config">The config.</param>
        /// <param name="Error">The error.</param>
        /// <returns></returns>
        private bool TestPOP3(MailConfigInfo config, out string Error)
        {
            Pop3 imap = new Pop3();
            bool isOk = false;
            Error = string.Empty;
            try
            {
                var imapSecurity = config.Security;
                TlsParameters parameters = null;
                if (imapSecurity != Pop3Security.None)
                {
                    parameters = new TlsParameters();
                    parameters.CommonName = config.ServerName;
                }
                // Host, port and user are written before connecting, but a failure overwrites them
                // with the exception text in the catch.
                Error += string.Format("Conection. Hostname: {0}.", config.ServerName) + " <br>";
                Error += string.Format("Port: {0}. ", config.Port.Value) + " <br>";
                Error += string.Format("User: {0}", config.UserName) + " <br>";
                imap.Connect(config.ServerName, config.Port.Value, parameters, imapSecurity);
                imap.Login(config.UserName, config.Password);
                // The count and the size come from the server after a successful login. They are
                // shown as returned, with no unit conversion.
                Error += string.Format("Number: {0}", imap.GetMessageCount()) + " <br>";
                Error += string.Format("Size: {0}", imap.GetMailboxSize()) + " <br>";
                Error += "Successful connection...";
                isOk = true;
            }
            catch (Exception e)
            {
                Error = "Error:  <br>";
                Error += e.Message + " <br>";
            }
            finally
            {
                imap.Disconnect();
                imap.Dispose();
            }
            // Line breaks are turned into spaces, so multi-line server replies stay on one line in
            // the HTML output. This runs on the POP3 path only.
            Error = Error.Replace("\r\n", " ");
            return isOk;
        }
        /// <summary>
        /// Lists the folder.
        /// </summary>
        /// <param name="config">The config.</param>
        /// <returns></returns>
        public List<ASMS.Entities.FolderInfo> ListFolder(MailConfigInfo config)
        {
            Imap imap = new Imap();
            List<ASMS.Entities.FolderInfo> folders = new List<ASMS.Entities.FolderInfo>();
            ASMS.Entities.FolderInfo folderItem = null;
            // Folder listing is supported only for IMAP. Any other protocol returns an empty list.
            if (config.Protocol == MailProtocol.IMAP)
            {
                try
                {
                    var imapSecurity = config.Security;
                    TlsParameters parameters = null;
                    if (imapSecurity != ImapSecurity.None)
                    {
                        parameters = new TlsParameters();
                        parameters.CommonName = config.ServerName;
                    }
                    // A null Port or a connection failure leads to the empty catch, so the caller
                    // gets an empty list and no error.
                    imap.Connect(config.ServerName, config.Port.Value, parameters, imapSecurity);
                    imap.Login(config.UserName, config.Password);//user name and password       
                    var folderList = imap.GetFolderList();
                    foreach (var item in folderList)
                    {
                        // Only the folder name is copied into each FolderInfo.
                        folderItem = new ASMS.Entities.FolderInfo();
                        folderItem.Name = item.Name;
                        folders.Add(folderItem);
                    }
                }
                catch (Exception)
                {

                }
                finally
                {
                    imap.Disconnect();
                    imap.Dispose();
                }
            }
            return folders;
        }
        #endregion
        #region Mail log
        /// <summary>
        /// Adds the log.
        /// </summary>
        /// <param name="item">The item.</param>
        [ExceptionCallHandler(Common.Exceptions.PolicyType.LogAndWrap)]
        public void AddLog(MailLogInfo item)
        {
            this.moduleLog.Add(item);
        }
        /// <summary>
        /// Updates the log.
        /// </summary>
        /// <param name="item">The item.</param>
        [ExceptionCallHandler(Common.Exceptions.PolicyType.LogAndWrap)]
        public void UpdateLog(MailLogInfo item)
        {
            this.moduleLog.Update(item);
        }
        /// <summary>
        /// Lasts the execution.
        /// </summary>
        /// <returns></returns>
        [ExceptionCallHandler(Common.Exceptions.PolicyType.LogAndWrap)]
        public DateTime? LastExecution()
        {
            // Returns null when the log store has no execution to report, which is why the result
            // is nullable.
            return this.moduleLog.LastExecution();
        }
        /// <summary>
        /// Looks up a single log entry by its message id string.
        /// </summary>
        [ExceptionCallHandler(Common.Exceptions.PolicyType.LogAndWrap)]
        public MailLogInfo GetLog(string messageId)
        {
            return this.moduleLog.GetbyId(messageId);
        }
        /// <summary>
        /// Lists the logsbyconfig.
        /// </summary>
        /// <param name="configId">The configuration identifier.</param>
        /// <returns></returns>
        [ExceptionCallHandler(Common.Exceptions.PolicyType.LogAndWrap)]
        public List<MailLogInfo> ListLogsbyConfig(int configId)
        {
            return this.moduleLog.ListbyConfig(configId);
        }
        /// <summary>
        /// Lists the logs.
        /// </summary>
        /// <returns></returns>
        public List<MailLogInfo> ListLogs()
        {
            return this.moduleLog.List();
        }
        #endregion
        #region Mail Script

        /// <summary>
        /// Adds the script.
        /// </summary>
        /// <param name="item">The item.</param>
        [ExceptionCallHandler(Common.Exceptions.PolicyType.LogAndWrap)]
        [PrincipalPermissionAttribute(SecurityAction.Demand, Role = "InboundTemplates.Add")]
        public void AddScript(MailScriptInfo item)
        {
            // The creation time is always stamped here with local server time, overwriting any
            // value sent by the caller.
            item.Created = DateTime.Now;
            this.moduleScript.Add(item);
        }
        /// <summary>
        /// Updates the script.
        /// </summary>
        /// <param name="item">The item.</param>
        [ExceptionCallHandler(Common.Exceptions.PolicyType.LogAndWrap)]
        [PrincipalPermissionAttribute(SecurityAction.Demand, Role = "InboundTemplates.Update")]
        public void UpdateScript(MailScriptInfo item)
        {
            this.moduleScript.Update(item);
        }
        /// <summary>
        /// Deletes the script.
        /// </summary>
        /// <param name="id">The identifier.</param>
        [ExceptionCallHandler(Common.Exceptions.PolicyType.LogAndWrap)]
        [PrincipalPermissionAttribute(SecurityAction.Demand, Role = "InboundTemplates.Delete")]
        public void DeleteScript(int id)
        {
            this.moduleScript.Delete(id);
        }
        /// <summary>
        /// Gets the script.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <returns></returns>
        [ExceptionCallHandler(Common.Exceptions.PolicyType.LogAndWrap)]
        [PrincipalPermissionAttribute(SecurityAction.Demand, Role = "InboundTemplates.GetObject")]
        public MailScriptInfo GetScript(int id)
        {
            return this.moduleScript.GetObject(id);
        }
        /// <summary>
        /// Lists the scripts of a project.
        /// </summary>
        /// <param name="projectId">The project identifier.</param>
        /// <returns></returns>
        [ExceptionCallHandler(Common.Exceptions.PolicyType.LogAndWrap)]
        public List<MailScriptInfo> ListScriptsbyProject(int projectId)
        {
            return this.moduleScript.ListbyProject(projectId);
        }
        /// <summary>
        /// Lists the specified project identifier.
        /// </summary>
        /// <param name="projectId">The project identifier.</param>
        /// <param name="typeId">The type identifier.</param>
        /// <returns></returns>
        [ExceptionCallHandler(Common.Exceptions.PolicyType.LogAndWrap)]
        public List<MailScriptInfo> ListScripts(int projectId, ASMS.Entities.RenlazaType typeId)
        {
            return this.moduleScript.List(projectId, typeId);
        }
        /// <summary>
        /// Lists all scripts.
        /// </summary>
        /// <returns></returns>
        [ExceptionCallHandler(Common.Exceptions.PolicyType.LogAndWrap)]
        public List<MailScriptInfo> ListScripts()
        {
            return this.moduleScript.List();
        }

        #endregion
    }
}
