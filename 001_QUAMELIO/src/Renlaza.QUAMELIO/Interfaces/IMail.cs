/*
 * Declares the contract for mail inbox settings: CRUD for MailConfigInfo records, plus the
 * filters, processing logs and scripts tied to them, and operations to list folders and test a
 * configuration. Add returns nothing, so a caller cannot read a new id back from it.
 */
using Renlaza.QUAMELIO.Entities;
using Renlaza.ASMS.Entities;
using System;
using System.Collections.Generic;

namespace Renlaza.QUAMELIO.Interfaces
{
    public interface IMail
    {

        void Add(MailConfigInfo item);
        void Update(MailConfigInfo item);
        void Delete(int id);
        MailConfigInfo GetObject(int id);

        /// <summary>
        /// Looks a configuration up by schedule id instead of its own id.
        /// </summary>
        MailConfigInfo GetbySchedule(int scheduleId);
        List<MailConfigInfo> List();



        void AddFilter(MailFilterInfo valueItem);
        void DeleteFilter(int intItem);
        void UpdateFilter(MailFilterInfo valueItem);
        /// <summary>
        /// Filters are selected by configuration id together with a numeric filter type.
        /// </summary>
        List<MailFilterInfo> ListFilter(int cnfId, int intFilterType);
        void AddLog(MailLogInfo item);
        void UpdateLog(MailLogInfo item);
        /// <summary>
        /// Logs are looked up by a message id string, not by a numeric key.
        /// </summary>
        MailLogInfo GetLog(string messageId);
        List<MailLogInfo> ListLogsbyConfig(int configId);
        List<MailLogInfo> ListLogs();
        /// <summary>
        /// The nullable return means callers must handle the case with no value.
        /// </summary>
        DateTime? LastExecution();
        void AddScript(MailScriptInfo item);
        void UpdateScript(MailScriptInfo item);
        void DeleteScript(int id);
        MailScriptInfo GetScript(int id);
        List<MailScriptInfo> ListScriptsbyProject(int projectId);
        List<MailScriptInfo> ListScripts();


        /// <summary>
        /// Obtiene los Scripts del buzon de correo
        /// </summary>
        /// <param name="projectId">Id de Proyecto</param>
        /// <param name="typeId">Id del tipo de caso</param>
        /// <returns>Lista de Scripts</returns>
        List<MailScriptInfo> ListScripts(int projectId, RenlazaType typeId);
        List<FolderInfo> ListFolder(MailConfigInfo config);
        /// <summary>
        /// Returns a flag and passes error text back through the out parameter Error, so every
        /// caller must supply a variable to receive it.
        /// </summary>
        bool Test(MailConfigInfo item, out string Error);
    }
}
