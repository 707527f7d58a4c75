/*
 * Extends the base mail action with three hooks for this application's notifications, each keyed
 * on the runtime type of the context object it receives. GetUsers turns a context plus rule
 * parameters into recipient user ids and, for external authors, an email address. CustomReplace
 * fills `{{...}}` placeholders in a template by querying the item, file, CI, article, history and
 * setting modules and building HTML tables. PostSend records the sent message's Message-ID in a
 * mail log. All modules are resolved as lazy wrappers in the constructor, so each one is built
 * only when a hook first reads its property.
 */
using System.Collections.Generic;
using System.Linq;
using System;

using Microsoft.Practices.Unity;

using Renlaza.Common.Infraestructure;
using Renlaza.Common.Exceptions;

namespace Renlaza.QUAMELIO.Modules
{
    using ASMS = Renlaza.ASMS.Interfaces;
    using QUAMELIO = Renlaza.QUAMELIO.Interfaces;
    using ASS = Renlaza.ASS.Interfaces;
    using CMDB = Renlaza.CMDB.Interfaces;

    using Entities = Renlaza.QUAMELIO.Entities;
    using RenlazaEntities = Renlaza.ASMS.Entities;

    /// <summary>
    /// Acciones de envio de correo
    /// </summary>
    public class MailAction : Renlaza.ASMS.Modules.MailAction
    {
        

        #region Lazy Modules
        /// <summary>
        /// Modulo de usuarios
        /// </summary>
        private readonly Lazy<ASMS.IUser> lazyModuleUsers;
        /// <summary>
        /// Modulo de grupos
        /// </summary>
        private readonly Lazy<ASMS.IGroup> lazyModuleGroup;

        /// <summary>
        /// Modulo de servicios
        /// </summary>
        private readonly Lazy<QUAMELIO.IService> lazyModuleService;

       

        /// <summary>
        /// Modulo de historico
        /// </summary>
        private readonly Lazy<ASMS.IHistory> lazyModuleHistory;
        /// <summary>
        /// Modulo de configuraciones
        /// </summary>
        private readonly Lazy<ASMS.ISetting> lazyModuleSetting;
        /// <summary>
        /// Modulo de items
        /// </summary>
        private readonly Lazy<QUAMELIO.IItems> lazyModuleItems;
        /// <summary>
        /// Modulo de adjuntos
        /// </summary>
        private readonly Lazy<ASMS.IFiles> lazyModuleFiles;
        /// <summary>
        /// MOdulo de articulos
        /// </summary>
        private readonly Lazy<ASS.IArticle> lazyModuleArticle;
        /// <summary>
        /// Modulo de cis
        /// </summary>
        private readonly Lazy<CMDB.ICI> lazyModuleCI;
        #endregion

        #region Modules
        /// <summary>
        /// Modulo de usuarios
        /// </summary>
        private ASMS.IUser moduleUsers
        {
            get
            {
                // Reading Value on a Lazy<T> creates the module on the first access and returns
                // that same instance on later reads, so repeated property reads within one call do
                // not rebuild the module.
                return this.lazyModuleUsers.Value;
            }
        }
        /// <summary>
        /// Modulo de grupos
        /// </summary>
        private ASMS.IGroup moduleGroup
        {
            get
            {
                return this.lazyModuleGroup.Value;
            }

        }

        /// <summary>
        /// Modulo de servicios
        /// </summary>
        private QUAMELIO.IService moduleService
        {
            get
            {
                return this.lazyModuleService.Value;
            }
        }

        

        /// <summary>
        /// Modulo de historico
        /// </summary>
        private ASMS.IHistory moduleHistory
        {
            get
            {
                return this.lazyModuleHistory.Value;
            }
        }
        /// <summary>
        /// Modulo de configuraciones
        /// </summary>
        private ASMS.ISetting moduleSetting
        {
            get
            {
                return this.lazyModuleSetting.Value;
            }
        }
        /// <summary>
        /// Modulo de items
        /// </summary>
        private QUAMELIO.IItems moduleItems
        {
            get
            {
                return this.lazyModuleItems.Value;
            }
        }
        /// <summary>
        /// Modulo de adjuntos
        /// </summary>
        private ASMS.IFiles moduleFiles
        {
            get
            {
                return this.lazyModuleFiles.Value;
            }
        }
        /// <summary>
        /// Modulo de articulos
        /// </summary>
        private ASS.IArticle moduleArticle
        {
            get
            {
                return this.lazyModuleArticle.Value;
            }
        }
        /// <summary>
        /// Modulo de CIs
        /// </summary>
        private CMDB.ICI moduleCI
       {
            get
            {
                return this.lazyModuleCI.Value;
            }
        }
        #endregion

        /// <summary>
        /// Unlike the fields above, this one is not readonly, but it is still assigned only in the
        /// constructor; PostSend is its only user.
        /// </summary>
        private Lazy<QUAMELIO.IMail> lazyModuleMail;
        /// <summary>
        /// Modulo de correo
        /// </summary>
        private QUAMELIO.IMail mailModule
        {
            get
            {
                // The first read happens in PostSend, so the mail module is never created for
                // actions that never log a sent message.
                return this.lazyModuleMail.Value;
            }
        }
        /// <summary>
        /// Constructor de la clase
        /// </summary>
        public MailAction() :  base()
        {

            #region Resolucion de modulos

            // Container is inherited and is read right after base() returns, so the base
            // constructor must already have set it. Resolving Lazy<T> instead of the interface
            // defers building each module until its property is first read.
            this.lazyModuleUsers = this.Container.Resolve<Lazy<ASMS.IUser>>();
            this.lazyModuleGroup = this.Container.Resolve<Lazy<ASMS.IGroup>>();
            this.lazyModuleService = this.Container.Resolve<Lazy<QUAMELIO.IService>>();
            this.lazyModuleHistory = this.Container.Resolve<Lazy<ASMS.IHistory>>();
            this.lazyModuleSetting = this.Container.Resolve<Lazy<ASMS.ISetting>>();
            this.lazyModuleItems = this.Container.Resolve<Lazy<QUAMELIO.IItems>>();
            this.lazyModuleFiles = this.Container.Resolve<Lazy<ASMS.IFiles>>();
            this.lazyModuleArticle = this.Container.Resolve<Lazy<ASS.IArticle>>();
            this.lazyModuleCI = this.Container.Resolve<Lazy<CMDB.ICI>>();
            // The mail module is resolved last and used only in PostSend, to store the outbox log
            // entry.
            this.lazyModuleMail = this.Container.Resolve<Lazy<QUAMELIO.IMail>>();
            #endregion
        }


        /// <summary>
        /// Builds the recipient id list for one rule. It branches first on the context's runtime
        /// type name and then on the "receiverType" parameter. An unknown context type, a missing
        /// receiverType or an unmatched receiver value all give an empty list. Ids are added in
        /// rule order with no de-duplication, so one user reached through two rules appears twice.
        /// </summary>
        public override List<int?> GetUsers(object context, Dictionary<string, string> parameters, out string authorEmail)
        {
            List<int?> users = new List<int?>();
            // The out parameter has to be assigned on every path, including the one where an
            // exception is caught. Only the ExternalAuthor case overwrites this null.
            authorEmail = null;
            try
            {
                // The branches below compare only the simple type name, with no namespace and no
                // check of base types, so a context whose class has a different name falls through
                // and yields no recipients.
                Type type = context.GetType();

                // projectId is optional. Given "12" it becomes 12; if it is missing or non-numeric
                // ("abc") it stays null. It is only passed on to the specialist and supervisor
                // listings by group.
                int? projectId = null;

                if (parameters.ContainsKey("projectId"))
                {
                    int id;
                    if (int.TryParse(parameters["projectId"], out id))
                        projectId = id;
                }

                #region contextos

                // A context whose type is named ItemOpened is cast to ItemInfo and read through
                // that type's members.
                if (type.Name == "ItemOpened")
                {
                    Entities.ItemInfo item = (Entities.ItemInfo)context;
                    // Without a receiverType parameter no recipient is added for this context.
                    if (parameters.ContainsKey("receiverType"))
                    {
                        switch (parameters["receiverType"])
                        {
                            case "SpecialistAssigned":
                                users.Add(item.ResponsibleId);
                                break;
                            case "Author":
                                users.Add(item.AuthorId);
                                break;
                            // No user id exists for this receiver, so 0 is added in its place and
                            // the author's address is passed back through authorEmail for the
                            // caller to send to.
                            case "ExternalAuthor":
                                users.Add(0);
                                authorEmail= item.AuthorEmail;
                                break;
                            case "Client":
                                users.Add(item.CustomerId);
                                break;
                            // The group here comes from the "groupId" rule parameter, not from the
                            // item. A missing or non-numeric value adds nobody.
                            case "EspecialistGroup":

                                if (parameters.ContainsKey("groupId"))
                                {
                                    int? groupId = null;
                                    int id;
                                    if (int.TryParse(parameters["groupId"], out id))
                                        groupId = id;

                                    if (groupId.HasValue)
                                    {
                                        // For example, groupId "7" with projectId "3" calls
                                        // ListSpecialistbyGroup(7, 3). Each returned user's Id is
                                        // cast to int? to match the list's element type.
                                        users.AddRange(this.moduleUsers.ListSpecialistbyGroup(groupId.Value, projectId).Select(x => (int?)x.Id));
                                    }
                                }
                                break;
                            // Uses the item's own GroupId. The group's UserId is added only when
                            // the item has a group and the lookup returns an object; otherwise
                            // nothing is added.
                            case "ResponsableGroupRules":
                                {
                                    if (item.GroupId.HasValue)
                                    {
                                        RenlazaEntities.GroupInfo grupo = this.moduleGroup.GetObject(item.GroupId.Value);
                                        if (grupo != null)
                                            users.Add(grupo.UserId);
                                    }
                                    break;
                                }
                            // Looks up the item's service and adds that service's ResponsibleId;
                            // an item with no service, or a lookup that returns null, adds nobody.
                            case "ResponsableServiceRules":
                                {
                                    if (item.ServiceId.HasValue)
                                    {
                                        Entities.ServiceInfo servicio = this.moduleService.GetObject(item.ServiceId.Value);
                                        if (servicio != null)
                                            users.Add(servicio.ResponsibleId);
                                    }
                                    break;
                                }
                            // Supervisors are listed for the item's own group, unlike
                            // EspecialistGroup, which takes its group from the parameters; an item
                            // with no group adds nobody.
                            case "Supervisors":
                                if (item.GroupId.HasValue)
                                {
                                    users.AddRange(this.moduleUsers.ListSupervisorbyGroup(item.GroupId.Value, projectId).Select(x => (int?)x.Id));
                                }
                                break;
                        }
                    }
                }
                else if (type.Name == "ServiceOpenedInfo")
                {
                    // Service contexts accept four receiver types; any other receiverType value
                    // matches no case and adds nothing.
                    Entities.ServiceOpenedInfo serviceOpened = (Entities.ServiceOpenedInfo)context;
                    if (parameters.ContainsKey("receiverType"))
                    {

                        switch (parameters["receiverType"])
                        {
                            // Here the responsible is read straight from the context, with no
                            // service lookup as in the item branch.
                            case "ResponsableServiceRules":
                                users.Add(serviceOpened.ResponsibleId);
                                break;
                            case "Author":
                                users.Add(serviceOpened.AuthorId);
                                break;
                            // Same parameter-driven group lookup as in the item branch, including
                            // the optional projectId filter.
                            case "EspecialistGroup":
                                if (parameters.ContainsKey("groupId"))
                                {
                                    int? groupId = null;
                                    int id;
                                    if (int.TryParse(parameters["groupId"], out id))
                                        groupId = id;

                                    if (groupId.HasValue)
                                    {
                                        users.AddRange(this.moduleUsers.ListSpecialistbyGroup(groupId.Value, projectId).Select(x => (int?)x.Id));
                                    }
                                }
                                break;
                            // The group responsible is resolved from the context's GroupId and
                            // added only when the group exists.
                            case "ResponsableGroupRules":
                                {
                                    if (serviceOpened.GroupId.HasValue)
                                    {
                                        RenlazaEntities.GroupInfo grupo = this.moduleGroup.GetObject(serviceOpened.GroupId.Value);
                                        if (grupo != null)
                                            users.Add(grupo.UserId);
                                    }
                                    break;
                                }
                        }
                    }
                }
                else if (type.Name == "EventOpenedInfo")
                {
                    // Event contexts accept three receiver types: the assigned responsible, a
                    // group named in the parameters, and the responsible of the event's own group.
                    Entities.EventOpenedInfo eventOpened = (Entities.EventOpenedInfo)context;
                    if (parameters.ContainsKey("receiverType"))
                    {
                        switch (parameters["receiverType"])
                        {
                            case "SpecialistAssigned":
                                users.Add(eventOpened.ResponsibleId);
                                break;
                            case "EspecialistGroup":
                                if (parameters.ContainsKey("groupId"))
                                {
                                    int? groupId = null;
                                    int id;
                                    if (int.TryParse(parameters["groupId"], out id))
                                        groupId = id;

                                    if (groupId.HasValue)
                                    {
                                        // Same specialist listing as the other branches: the
                                        // parameter group id plus the optional projectId.
                                        users.AddRange(this.moduleUsers.ListSpecialistbyGroup(groupId.Value, projectId).Select(x => (int?)x.Id));
                                    }
                                }
                                break;
                            case "ResponsableGroupRules":
                                {
                                    if (eventOpened.GroupId.HasValue)
                                    {
                                        // A null result from the group lookup adds no recipient.
                                        RenlazaEntities.GroupInfo grupo = this.moduleGroup.GetObject(eventOpened.GroupId.Value);
                                        if (grupo != null)
                                            users.Add(grupo.UserId);
                                    }
                                    break;
                                }
                        }
                    }
                }

                #endregion

            }
            catch (Exception ex)
            {
                // Any failure, including a failed cast or a module error, goes to the handler
                // under the ExternalDll policy. If the handler returns, the ids collected before
                // the failure are still returned.
                ExceptionHandler.HandleException(ex, Common.Exceptions.PolicyType.ExternalDll);
            }
            // The list can hold repeated ids, and it can hold 0 from the ExternalAuthor case.
            return users;
        }

        /// <summary>
        /// Remplaza expresiones especiales dentro de una cadena de caracteres
        /// </summary>
        /// <param name="context"></param>
        /// <param name="text"></param>
        /// <returns></returns>
        public override string CustomReplace(object context, string text)
        {
            // Only ItemOpened contexts get placeholders replaced; for any other context the text
            // is returned unchanged. Each block checks Contains first, so a module is queried only
            // for placeholders that occur in the template. Replace then substitutes every
            // occurrence of that placeholder.
            if (context.GetType().Name == "ItemOpened")
            {
                Entities.ItemInfo itemInfo = (Entities.ItemInfo)context;
                #region Remplaza las variables de los pie de paginas de las notificaciones

                if (text.Contains("{{LastNote}}"))
                {
                    // When no note comes back, the placeholder is removed rather than left in the
                    // text.
                    var note = this.moduleHistory.GetLastNote(itemInfo.Type, itemInfo.Id, false);
                    if (note != null)
                        text = text.Replace("{{LastNote}}", note.Description);
                    else
                        text = text.Replace("{{LastNote}}", "");
                }
                if (text.Contains("{{SurveyLink}}"))
                {
                    // The survey URL setting is read before the token is checked. With setting
                    // value U and token T the link becomes "U?token=T"; a blank token replaces the
                    // placeholder with an empty string.
                    var surveyUrl = this.moduleSetting.GetValue<string>("SurveyUrl", Common.Entities.ApplicationCode.QUAMELIO);

                    if (!string.IsNullOrWhiteSpace(itemInfo.SurveyToken) && !string.IsNullOrWhiteSpace(itemInfo.SurveyToken))
                        text = text.Replace("{{SurveyLink}}", surveyUrl + "?token=" + itemInfo.SurveyToken);
                    else
                        text = text.Replace("{{SurveyLink}}", "");
                }


                // Tareas
                if (text.Contains("{{TasksList}}"))
                {
                    // Tasks linked in either direction are combined: the ListbyChild results come
                    // first, followed by the ListbyParent results. ListbyChild must therefore
                    // return a mutable list, because AddRange appends to it.
                    var lstChilds = this.moduleItems.ListbyChild(itemInfo.Id, Renlaza.ASMS.Entities.RenlazaType.Task, Renlaza.ASMS.Entities.RepositoryType.Itsm);
                    lstChilds.AddRange(this.moduleItems.ListbyParent(itemInfo.Id, Renlaza.ASMS.Entities.RenlazaType.Task, Renlaza.ASMS.Entities.RepositoryType.Itsm));

                    string tasks = "";
                    // The table's opening tag, header, and closing tag are emitted only when there
                    // is at least one row, so an item with no linked tasks turns the placeholder
                    // into an empty string.
                    if (lstChilds.Count>0)
                    {
                        tasks += "<table>";
                        tasks += "<tr><th><b>Id</b></th><th><b>Subject</b></th><th><b>StateName</b></th><th><b>ResponsibleName</b></th><th><b>Fecha de Inicio</b></th><th><b>Fecha Fin</b></th></tr>";
                    }

                    foreach (var child in lstChilds)
                    {
                        // One row per task: the project-scoped id, then Subject, StateName and
                        // ResponsibleName passed through HtmlEncode, then AddDate1 and AddDate2 in
                        // their default string form under the start and end date headers.
                        tasks += "<tr><td>" + child.IdbyProject + "</td><td>" + System.Net.WebUtility.HtmlEncode(child.Subject) + "</td><td>" + System.Net.WebUtility.HtmlEncode(child.StateName) + "</td><td>" + System.Net.WebUtility.HtmlEncode(child.ResponsibleName) + "</td><td>" + child.AddDate1 + "</td><td>" + child.AddDate2 + "</td></tr>";
                    }
                    if (lstChilds.Count > 0)
                    {
                        tasks += "</table>";
                    }                    
                    text = text.Replace("{{TasksList}}", tasks);
                }
                // Incidentes
                if (text.Contains("{{IncidentsList}}"))
                {
                    // Incidents follow the same child-then-parent pattern. The date columns are
                    // replaced by ServiceName and CategoryName, and every value is concatenated
                    // into the row as it is.
                    var lstChilds = this.moduleItems.ListbyChild(itemInfo.Id, Renlaza.ASMS.Entities.RenlazaType.Incident, Renlaza.ASMS.Entities.RepositoryType.Itsm);
                    lstChilds.AddRange(this.moduleItems.ListbyParent(itemInfo.Id, Renlaza.ASMS.Entities.RenlazaType.Incident, Renlaza.ASMS.Entities.RepositoryType.Itsm));

                    string incidents = "";
                    if (lstChilds.Count > 0)
                    {
                        incidents += "<table>";
                        incidents += "<tr><th><b>Id</b></th><th><b>Subject</b></th><th><b>StateName</b></th><th><b>ResponsibleName</b></th><th><b>ServiceName</b></th><th><b>CategoryName</b></th></tr>";
                    }
                   
                    foreach (var child in lstChilds)
                    {
                        // Each linked incident adds one row; an incident returned by both queries
                        // is listed twice.
                        incidents += "<tr><td>" + child.IdbyProject + "</td><td>" + child.Subject + "</td><td>" + child.StateName + "</td><td>" + child.ResponsibleName + "</td><td>" + child.ServiceName + "</td><td>" + child.CategoryName + "</td></tr>";
                    }
                    if (lstChilds.Count > 0)
                    {
                        incidents += "</table>";
                    }
                    text = text.Replace("{{IncidentsList}}", incidents);
                }
                // Problemas
                if (text.Contains("{{ProblemsList}}"))
                {
                    // Problems use the same six-column layout as incidents, queried with
                    // RenlazaType.Problem.
                    var lstChilds = this.moduleItems.ListbyChild(itemInfo.Id, Renlaza.ASMS.Entities.RenlazaType.Problem, Renlaza.ASMS.Entities.RepositoryType.Itsm);
                    lstChilds.AddRange(this.moduleItems.ListbyParent(itemInfo.Id, Renlaza.ASMS.Entities.RenlazaType.Problem, Renlaza.ASMS.Entities.RepositoryType.Itsm));

                    string problems = "";
                    if (lstChilds.Count > 0)
                    {
                        problems += "<table>";
                        problems += "<tr><th><b>Id</b></th><th><b>Subject</b></th><th><b>StateName</b></th><th><b>ResponsibleName</b></th><th><b>ServiceName</b></th><th><b>CategoryName</b></th></tr>";
                    }
                    foreach (var child in lstChilds)
                    {
                        problems += "<tr><td>" + child.IdbyProject + "</td><td>" + child.Subject + "</td><td>" + child.StateName + "</td><td>" + child.ResponsibleName + "</td><td>" + child.ServiceName + "</td><td>" + child.CategoryName + "</td></tr>";
                    }
                    // The closing tag mirrors the opening condition, so the markup is balanced
                    // whether or not rows exist.
                    if (lstChilds.Count > 0)
                    {
                        problems += "</table>";
                    }
                    text = text.Replace("{{ProblemsList}}", problems);
                }
                // Cambios
                if (text.Contains("{{ChangesList}}"))
                {
                    // Changes use the same child-then-parent listing and six-column layout.
                    var lstChilds = this.moduleItems.ListbyChild(itemInfo.Id, Renlaza.ASMS.Entities.RenlazaType.Change, Renlaza.ASMS.Entities.RepositoryType.Itsm);
                    lstChilds.AddRange(this.moduleItems.ListbyParent(itemInfo.Id, Renlaza.ASMS.Entities.RenlazaType.Change, Renlaza.ASMS.Entities.RepositoryType.Itsm));

                    string changes = "";
                    if (lstChilds.Count > 0)
                    {
                        changes += "<table>";
                        changes += "<tr><th><b>Id</b></th><th><b>Subject</b></th><th><b>StateName</b></th><th><b>ResponsibleName</b></th><th><b>ServiceName</b></th><th><b>CategoryName</b></th></tr>";
                    }
                    foreach (var child in lstChilds)
                    {
                        changes += "<tr><td>" + child.IdbyProject + "</td><td>" + child.Subject + "</td><td>" + child.StateName + "</td><td>" + child.ResponsibleName + "</td><td>" + child.ServiceName + "</td><td>" + child.CategoryName + "</td></tr>";
                    }
                    if (lstChilds.Count > 0)
                    {
                        changes += "</table>";
                    }
                    text = text.Replace("{{ChangesList}}", changes);
                }
                // Solicitudes de servicio
                if (text.Contains("{{ServiceCallsList}}"))
                {
                    // Service calls are filled the same way, under the ServiceCallsList
                    // placeholder.
                    var lstChilds = this.moduleItems.ListbyChild(itemInfo.Id, Renlaza.ASMS.Entities.RenlazaType.ServiceCall, Renlaza.ASMS.Entities.RepositoryType.Itsm);
                    lstChilds.AddRange(this.moduleItems.ListbyParent(itemInfo.Id, Renlaza.ASMS.Entities.RenlazaType.ServiceCall, Renlaza.ASMS.Entities.RepositoryType.Itsm));

                    string serviceCalls = "";
                    if (lstChilds.Count > 0)
                    {
                        serviceCalls += "<table>";
                        serviceCalls += "<tr><th><b>Id</b></th><th><b>Subject</b></th><th><b>StateName</b></th><th><b>ResponsibleName</b></th><th><b>ServiceName</b></th><th><b>CategoryName</b></th></tr>";
                    }
                    foreach (var child in lstChilds)
                    {
                        serviceCalls += "<tr><td>" + child.IdbyProject + "</td><td>" + child.Subject + "</td><td>" + child.StateName + "</td><td>" + child.ResponsibleName + "</td><td>" + child.ServiceName + "</td><td>" + child.CategoryName + "</td></tr>";
                    }
                    if (lstChilds.Count > 0)
                    {
                        serviceCalls += "</table>";
                    }
                    text = text.Replace("{{ServiceCallsList}}", serviceCalls);
                }
                // Entregas
                if (text.Contains("{{ReleasesList}}"))
                {
                    // The ReleasesList placeholder is filled from items of type Deliver.
                    var lstChilds = this.moduleItems.ListbyChild(itemInfo.Id, Renlaza.ASMS.Entities.RenlazaType.Deliver, Renlaza.ASMS.Entities.RepositoryType.Itsm);
                    lstChilds.AddRange(this.moduleItems.ListbyParent(itemInfo.Id, Renlaza.ASMS.Entities.RenlazaType.Deliver, Renlaza.ASMS.Entities.RepositoryType.Itsm));

                    string delivers = "";
                    if (lstChilds.Count > 0)
                    {
                        delivers += "<table>";
                        delivers += "<tr><th><b>Id</b></th><th><b>Subject</b></th><th><b>StateName</b></th><th><b>ResponsibleName</b></th><th><b>ServiceName</b></th><th><b>CategoryName</b></th></tr>";
                    }
                    foreach (var child in lstChilds)
                    {
                        delivers += "<tr><td>" + child.IdbyProject + "</td><td>" + child.Subject + "</td><td>" + child.StateName + "</td><td>" + child.ResponsibleName + "</td><td>" + child.ServiceName + "</td><td>" + child.CategoryName + "</td></tr>";
                    }
                    if (lstChilds.Count > 0)
                    {
                        delivers += "</table>";
                    }
                    text = text.Replace("{{ReleasesList}}", delivers);
                }
                // Mantenimiento (GIM)
                if (text.Contains("{{MaintenancesList}}"))
                {
                    // The MaintenancesList placeholder is filled from items of type GimActivity,
                    // using the same six columns; the local name delivers is reused here.
                    var lstChilds = this.moduleItems.ListbyChild(itemInfo.Id, Renlaza.ASMS.Entities.RenlazaType.GimActivity, Renlaza.ASMS.Entities.RepositoryType.Itsm);
                    lstChilds.AddRange(this.moduleItems.ListbyParent(itemInfo.Id, Renlaza.ASMS.Entities.RenlazaType.GimActivity, Renlaza.ASMS.Entities.RepositoryType.Itsm));

                    string delivers = "";
                    if (lstChilds.Count > 0)
                    {
                        delivers += "<table>";
                        delivers += "<tr><th><b>Id</b></th><th><b>Subject</b></th><th><b>StateName</b></th><th><b>ResponsibleName</b></th><th><b>ServiceName</b></th><th><b>CategoryName</b></th></tr>";
                    }
                    foreach (var child in lstChilds)
                    {
                        delivers += "<tr><td>" + child.IdbyProject + "</td><td>" + child.Subject + "</td><td>" + child.StateName + "</td><td>" + child.ResponsibleName + "</td><td>" + child.ServiceName + "</td><td>" + child.CategoryName + "</td></tr>";
                    }
                    if (lstChilds.Count > 0)
                    {
                        delivers += "</table>";
                    }
                    text = text.Replace("{{MaintenancesList}}", delivers);
                }

                // CIs
                if (text.Contains("{{CIsList}}"))
                {
                    // CIs are listed by the item's id with RenlazaType.Article and the Itsm
                    // repository. Each row shows Name, CategoryName under the Type header, and
                    // StateName.
                    var lstCIs = this.moduleCI.ListbyItem(itemInfo.Id, Renlaza.ASMS.Entities.RenlazaType.Article, Renlaza.ASMS.Entities.RepositoryType.Itsm);

                    string cis = "";
                    if (lstCIs.Count > 0)
                    {
                        cis += "<table>";
                        cis += "<tr><th><b>Name</b></th><th><b>Type</b></th><th><b>StateName</b></th></tr>";
                    }
                    foreach (var child in lstCIs)
                    {
                        cis += "<tr><td>" + child.Name + "</td><td>" + child.CategoryName + "</td><td>" + child.StateName + "</td></tr>";
                    }
                    if (lstCIs.Count > 0)
                    {
                        cis += "</table>";
                    }

                    // An item with no CIs replaces the placeholder with an empty string.
                    text = text.Replace("{{CIsList}}", cis);
                }

                // Articulos
                if (text.Contains("{{ArticlesList}}"))
                {
                    // Articles are listed by item id within the Itsm repository. The Type column
                    // shows TypeName.
                    var lstArticles = this.moduleArticle.ListbyItem(itemInfo.Id, Renlaza.ASMS.Entities.RepositoryType.Itsm);

                    string articles = "";
                    if (lstArticles.Count > 0)
                    {
                        articles += "<table>";
                        articles += "<tr><th><b>Title</b></th><th><b>Type</b></th><th><b>StateName</b></th></tr>";
                    }
                    foreach (var child in lstArticles)
                    {
                        articles += "<tr><td>" + child.Title + "</td><td>" + child.TypeName + "</td><td>" + child.StateName + "</td></tr>";
                    }
                    if (lstArticles.Count > 0)
                    {
                        articles += "</table>";
                    }
                    text = text.Replace("{{ArticlesList}}", articles);
                }
                // Adjuntos
                if (text.Contains("{{FilesList}}"))
                {
                    // The file URL setting is read once, before the loop, so every row takes the
                    // same branch. When it is non-blank, file Id 42 gets the link "U?id=42" for
                    // setting value U.
                    var fileUrl = this.moduleSetting.GetValue<string>("FileUrl", Common.Entities.ApplicationCode.QUAMELIO);
                    // Files are listed by the item's id and type, as the item's history is in the
                    // LastNote block.
                    var files = this.moduleFiles.ListFilesInfo(itemInfo.Id, itemInfo.Type);
                    string fileslist = "";
                    if (files.Count > 0)
                    {
                        fileslist += "<table>";
                        fileslist += "<tr><th><b>Name</b></th><th><b>Description</b></th><th><b>Date</b></th><th><b>User</b></th></tr>";
                     
                    }
                    foreach (Common.Entities.DocumentInfo file in files)
                    {
                        // In the linked form the href, name, description and username are
                        // HTML-encoded. The creation date is written in its default string form.
                        if (!string.IsNullOrWhiteSpace(fileUrl))
                            fileslist += "<tr><td><a href='" + System.Net.WebUtility.HtmlEncode(fileUrl + "?id=" + file.Id) + "'>" + System.Net.WebUtility.HtmlEncode(file.Name) + "</a></td><td>" + System.Net.WebUtility.HtmlEncode(file.Description) + "</td><td>" + file.CreationDate + "</td><td>" + System.Net.WebUtility.HtmlEncode(file.LastModifiedUsername) + "</td></tr>";
                        else
                            fileslist += "<tr><td>" + file.Name + "</td><td>" + file.Description + "</td><td>" + file.CreationDate + "</td><td>" + file.LastModifiedUsername + "</td></tr>";
                    }
                    if (files.Count > 0)
                    {
                        fileslist += "</table>";
                    }
                    text = text.Replace("{{FilesList}}", fileslist);
                }


                #endregion
            }
            // The text is returned with only the placeholders that were present replaced; any
            // other `{{...}}` markers stay as they are.
            return text;
        }


        /// <summary>
        /// Proceso a ejecutar despues del que se envio el correo
        /// </summary>
        /// <param name="context"></param>
        /// <param name="mail"></param>
        public override void PostSend(object context, Common.Entities.MailInfo mail)
        {
            // Matches only the exact ItemOpened type, since it compares Type objects, whereas the
            // other hooks compare the type's simple name.
            if (context.GetType() == typeof(Entities.ItemOpened))
            {
                // Nothing is logged when the sent mail carries no Message-ID header.
                if (mail.Headers.ContainsKey("Message-ID"))
                {
                    Entities.ItemInfo item = (Entities.ItemInfo)context;
                    // Every angle bracket is removed, so "<abc@host>" is stored as "abc@host".
                    string messageId = mail.Headers["Message-ID"].Replace("<", "").Replace(">", "");
                    // The log time is the local server time taken after sending, not the time the
                    // message was queued.
                    DateTime created = DateTime.Now;

                    Entities.MailLogInfo mailInfo = new Entities.MailLogInfo();
                    // The entry is marked as outgoing and tied to the item through both its Id and
                    // its Type, together with the sent subject.
                    mailInfo.Type = Entities.MailLogInfoType.Outbox;
                    mailInfo.MessageId = messageId;
                    mailInfo.ItemId = item.Id;
                    mailInfo.ItemType = item.Type;
                    mailInfo.Subject = mail.Subject;
                    mailInfo.Created = created;
                    // The first call here creates the lazily resolved mail module.
                    mailModule.AddLog(mailInfo);
                }
            }
        }
    }
}
