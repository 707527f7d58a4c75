/*
 * Creates new items through two public entry points, Add and AddImport, which both route into a
 * private transactional Add. The private Add stores the opened row and reloads it. When the caller
 * supplied no identifier, it generates one along with a survey token. It then writes two
 * history-warehouse rows, the field changes, times and approvals, and a creation note, and commits
 * them together or rolls them all back. AddInternal runs tasks, rules and the closed check after
 * that commit. AddImport first runs Complete and then skips tasks and rules.
 */
using System;
using System.Collections.Generic;
using Renlaza.QUAMELIO.Data.Access;
using Renlaza.QUAMELIO.Data.Context;
using Renlaza.QUAMELIO.Entities;
using Renlaza.QUAMELIO.Interfaces;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Exceptions;
using Renlaza.ASMS.Interfaces;
using Microsoft.Practices.Unity;
using Renlaza.Common;
using Renlaza.Common.Exceptions;
using Renlaza.Common.Extensions;
using System.ServiceModel;
using Renlaza.ASMS.Data.Access;
using Renlaza.Common.Util;
using Renlaza.CMDB.Interfaces;
using Renlaza.CMDB.Entities;
using Renlaza.CMDB.Data.Access;
using System.Data.SqlClient;
using System.Data.Entity;

namespace Renlaza.QUAMELIO.Business.Rules
{
    /// <summary>
    /// Item managment
    /// </summary>
    public partial class Items : IItems, IEvaluable, IApprovable, IRelationable, IHistoriable
    {
        #region Variables

        /// <summary>
        /// Its Database.BeginTransaction call in the private Add opens the transaction that the
        /// insert, update, history and note writes are committed or rolled back with.
        /// </summary>
        private readonly QUAMELIOContext context;
        /// <summary>
        /// Each dependency is held as a Lazy wrapper and read through the matching property below.
        /// A DAO or module is created only the first time a method touches it, so a call path never
        /// builds the ones it does not use.
        /// </summary>
        private readonly Lazy<ItemOpenedDAO> lazyModuleOpened;
        private readonly Lazy<ItemDWDAO> lazyModuleDW;
        private readonly Lazy<ItemDWLastDAO> lazyModuleDWLast;
        private readonly Lazy<ItemSelfOpenedDAO> lazyModuleSelfOpened;
        private readonly Lazy<ItemSelfClosedDAO> lazyModuleSelfClosed;
        private readonly Lazy<ItemSelfDWDAO> lazyModuleSelfDW;
        private readonly Lazy<ItemAccountingDAO> lazyModuleAccounting;
        private readonly Lazy<ItemOpenedInfoDAO> lazyModuleOpenedInfo;
        private readonly Lazy<ItemAllInfoDAO> lazyModuleAllInfo;
        private readonly Lazy<ItemClosedInfoDAO> lazyModuleClosedInfo;
        private readonly Lazy<ItemIdsDAO> lazyModuleIds;
        private readonly Lazy<ItemLoadDAO> lazyModuleLoad;
        private readonly Lazy<CIItemOpenedDAO> lazyModuleCIOpened;
        private readonly Lazy<CIItemClosedDAO> lazyModuleCIClosed;
        private readonly Lazy<EventItemOpenedDAO> lazyModuleEventOpened;
        private readonly Lazy<EventItemClosedDAO> lazyModuleEventClosed;
        private readonly Lazy<ArticleItemOpenedDAO> lazyModuleArticleOpened;
        private readonly Lazy<ArticleItemClosedDAO> lazyModuleArticleClosed;
        private readonly Lazy<ISetting> lazyModuleSetting;
        private readonly Lazy<IHistory> lazyModuleHistory;
        private readonly Lazy<IFiles> lazyModuleFiles;
        private readonly Lazy<IFields> lazyModuleFields;
        private readonly Lazy<IApprovals> lazyModuleApprovals;
        private readonly Lazy<ITimes> lazyModuleTimes;
        private readonly Lazy<IRelationType> lazyModuleRelationType;
        private readonly Lazy<ISurvey> lazyModuleSurvey;
        private readonly Lazy<IStatus> lazyModuleStatus;
        private readonly Lazy<IService> lazyModuleService;
        private readonly Lazy<ICategory> lazyModuleCategory;
        private readonly Lazy<ISla> lazyModuleSla;
        private readonly Lazy<ICalendar> lazyModuleCalendar;
        private readonly Lazy<IMatrix> lazyModuleMatrix;
        private readonly Lazy<IGroup> lazyModuleGroup;
        private readonly Lazy<IModel> lazyModuleModel;
        private readonly Lazy<IView> lazyModuleView;
        private readonly Lazy<IUser> lazyModuleUsers;
        private readonly Lazy<ICompanies> lazyModuleCompanies;
        private readonly Lazy<IConcurrency> lazyModuleConcurrency;
        private readonly Lazy<IRule> lazyModuleRule;
        private readonly Lazy<ICostModels> lazyModuleCost;
        private readonly Lazy<IRouting> lazyModulRouting;
        private readonly Lazy<TaskDAO> lazyModuleTask;
        private readonly Lazy<CIOpenedDAO> lazyModuleCIs;
        private readonly Lazy<ArticleItemDWDAO> lazyModuleArticleDW;
        private readonly Lazy<CIItemDWDAO> lazyModuleCIDW;
        private readonly Lazy<EventItemDWDAO> lazyModuleEventDW;
        private readonly Lazy<IProfiles> lazyModuleProfile;
        private readonly Lazy<IIntegrations> lazyModuleIntegrations;
        private readonly Lazy<ICatalogs> lazyModuleCatalogs;
        private readonly Lazy<ICI> lazyModuleCI;

        /// <summary>
        /// Each property returns the wrapped Value: the first access creates the instance and later
        /// accesses reuse it.
        /// </summary>
        private ItemOpenedDAO moduleOpened => lazyModuleOpened.Value;
        private ItemDWDAO moduleDW => lazyModuleDW.Value;
        private ItemDWLastDAO moduleDWLast => lazyModuleDWLast.Value;
        private ItemSelfOpenedDAO moduleSelfOpened => lazyModuleSelfOpened.Value;
        private ItemSelfClosedDAO moduleSelfClosed => lazyModuleSelfClosed.Value;
        private ItemSelfDWDAO moduleSelfDW => lazyModuleSelfDW.Value;
        private ItemAccountingDAO moduleAccounting => lazyModuleAccounting.Value;
        private ItemOpenedInfoDAO moduleOpenedInfo => lazyModuleOpenedInfo.Value;
        private ItemAllInfoDAO moduleAllInfo => lazyModuleAllInfo.Value;
        private ItemClosedInfoDAO moduleClosedInfo => lazyModuleClosedInfo.Value;
        private ItemIdsDAO moduleIds => lazyModuleIds.Value;
        private ItemLoadDAO moduleLoad => lazyModuleLoad.Value;
        private CIItemOpenedDAO moduleCIOpened => lazyModuleCIOpened.Value;
        private CIItemClosedDAO moduleCIClosed => lazyModuleCIClosed.Value;
        private EventItemOpenedDAO moduleEventOpened => lazyModuleEventOpened.Value;
        private EventItemClosedDAO moduleEventClosed => lazyModuleEventClosed.Value;
        private ArticleItemOpenedDAO moduleArticleOpened => lazyModuleArticleOpened.Value;
        private ArticleItemClosedDAO moduleArticleClosed => lazyModuleArticleClosed.Value;
        private ISetting moduleSetting => lazyModuleSetting.Value;
        private IHistory moduleHistory => lazyModuleHistory.Value;
        private IFiles moduleFiles => lazyModuleFiles.Value;
        private IFields moduleFields => lazyModuleFields.Value;
        private IApprovals moduleApprovals => lazyModuleApprovals.Value;
        private ITimes moduleTimes => lazyModuleTimes.Value;
        private IRelationType moduleRelation => lazyModuleRelationType.Value;
        private ISurvey moduleSurvey => lazyModuleSurvey.Value;
        private IStatus moduleStatus => lazyModuleStatus.Value;
        private IService moduleService => lazyModuleService.Value;
        private ICategory moduleCategory => lazyModuleCategory.Value;
        private ISla moduleSla => lazyModuleSla.Value;
        private ICalendar moduleCalendar => lazyModuleCalendar.Value;
        private IMatrix moduleMatrix => lazyModuleMatrix.Value;
        private IGroup moduleGroup => lazyModuleGroup.Value;
        private IModel moduleModel => lazyModuleModel.Value;
        private IView moduleView => lazyModuleView.Value;
        private IUser moduleUsers => lazyModuleUsers.Value;
        private ICompanies moduleCompanies => lazyModuleCompanies.Value;
        private IConcurrency moduleConcurrency => lazyModuleConcurrency.Value;
        private IRule moduleRule => lazyModuleRule.Value;
        private ICostModels moduleCost => lazyModuleCost.Value;
        private IRouting moduleRouting => lazyModulRouting.Value;
        private TaskDAO moduleTask => lazyModuleTask.Value;
        private CIOpenedDAO moduleCIs => lazyModuleCIs.Value;
        private ArticleItemDWDAO moduleArticleDW => lazyModuleArticleDW.Value;
        private CIItemDWDAO moduleCIDW => lazyModuleCIDW.Value;
        private EventItemDWDAO moduleEventDW => lazyModuleEventDW.Value;
        private IIntegrations moduleIntegrations => lazyModuleIntegrations.Value;
        private IProfiles moduleProfile => lazyModuleProfile.Value;
        private ICatalogs moduleCatalogs => lazyModuleCatalogs.Value;
        private ICI moduleCI => lazyModuleCI.Value;

        /// <summary>
        /// Unity container
        /// </summary>
        private readonly IUnityContainer Container;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="Items"/> class.
        /// </summary>
        public Items(
            QUAMELIOContext _context,
            Lazy<ItemOpenedDAO> _lazyModuleOpened,
            Lazy<ItemDWDAO> _lazyModuleDW,
            Lazy<ItemDWLastDAO> _lazyModuleDWLast,
            Lazy<TaskDAO> _lazyModuleTask,
            Lazy<ItemSelfOpenedDAO> _lazyModuleSelfOpened,
            Lazy<ItemSelfClosedDAO> _lazyModuleSelfClosed,
            Lazy<ItemSelfDWDAO> _lazyModuleSelfDW,
            Lazy<CIItemOpenedDAO> _lazyModuleCIOpened,
            Lazy<CIItemClosedDAO> _lazyModuleCIClosed,
            Lazy<EventItemOpenedDAO> _lazyModuleEventOpened,
            Lazy<EventItemClosedDAO> _lazyModuleEventClosed,
            Lazy<ArticleItemOpenedDAO> _lazyModuleArticleOpened,
            Lazy<ArticleItemClosedDAO> _lazyModuleArticleClosed,
            Lazy<ItemAccountingDAO> _lazyModuleAccounting,
            Lazy<ItemOpenedInfoDAO> _lazyModuleOpenedInfo,
            Lazy<ItemAllInfoDAO> _lazyModuleAllInfo,
            Lazy<ItemClosedInfoDAO> _lazyModuleClosedInfo,
            Lazy<IService> _lazyModuleService,
            Lazy<ICategory> _lazyModuleCategory,
            Lazy<ItemIdsDAO> _lazyModuleIds,
            Lazy<ItemLoadDAO> _lazyModuleLoad,
            Lazy<ISetting> _lazyModuleSetting,
            Lazy<IHistory> _lazyModuleHistory,
            Lazy<IFiles> _lazyModuleFiles,
            Lazy<IFields> _lazyModuleFields,
            Lazy<IApprovals> _lazyModuleApprovals,
            Lazy<ITimes> _lazyModuleTimes,
            Lazy<IRelationType> _lazyModuleRelationType,
            Lazy<ISurvey> _lazyModuleSurvey,
            Lazy<IStatus> _lazyModuleStatus,
            Lazy<ISla> _lazyModuleSla,
            Lazy<ICalendar> _lazyModuleCalendar,
            Lazy<IConcurrency> _lazyModuleConcurrency,
            Lazy<IRule> _lazyModuleRule,
            Lazy<IMatrix> _lazyModuleMatrix,
            Lazy<IGroup> _lazyModuleGroup,
            Lazy<IModel> _lazyModuleModel,
            Lazy<IView> _lazyModuleView,
            Lazy<IUser> _lazyModuleUsers,
            Lazy<ICompanies> _lazyModuleCompanies,
            Lazy<CIOpenedDAO> _lazyModuleCIs,
            Lazy<ICostModels> _lazyModuleCost,
            Lazy<ArticleItemDWDAO> _lazyModuleArticleDW,
            Lazy<CIItemDWDAO> _lazyModuleCIDW,
            Lazy<EventItemDWDAO> _lazyModuleEventDW,
            Lazy<IRouting> _lazyModulRouting,
            Lazy<IProfiles> _lazyModuleProfile,
            Lazy<ICatalogs> _lazyModuleCatalogs,
            Lazy<ICI> _lazyModuleCI,
            Lazy<IIntegrations> _lazyModuleIntegrations,
            IUnityContainer _Container)
        {
            // The constructor only stores the wrappers and never reads Value, so no DAO or module
            // is created during construction.
            context = _context;
            lazyModuleOpened = _lazyModuleOpened;
            lazyModuleDW = _lazyModuleDW;
            lazyModuleDWLast = _lazyModuleDWLast;
            lazyModuleTask = _lazyModuleTask;
            lazyModuleSelfOpened = _lazyModuleSelfOpened;
            lazyModuleSelfClosed = _lazyModuleSelfClosed;
            lazyModuleSelfDW = _lazyModuleSelfDW;
            lazyModuleCIOpened = _lazyModuleCIOpened;
            lazyModuleCIClosed = _lazyModuleCIClosed;
            lazyModuleEventOpened = _lazyModuleEventOpened;
            lazyModuleEventClosed = _lazyModuleEventClosed;
            lazyModuleArticleOpened = _lazyModuleArticleOpened;
            lazyModuleArticleClosed = _lazyModuleArticleClosed;
            lazyModuleAccounting = _lazyModuleAccounting;
            lazyModuleOpenedInfo = _lazyModuleOpenedInfo;
            lazyModuleAllInfo = _lazyModuleAllInfo;
            lazyModuleClosedInfo = _lazyModuleClosedInfo;
            lazyModuleService = _lazyModuleService;
            lazyModuleCategory = _lazyModuleCategory;
            lazyModuleIds = _lazyModuleIds;
            lazyModuleLoad = _lazyModuleLoad;
            lazyModuleSetting = _lazyModuleSetting;
            lazyModuleHistory = _lazyModuleHistory;
            lazyModuleFiles = _lazyModuleFiles;
            lazyModuleFields = _lazyModuleFields;
            lazyModuleApprovals = _lazyModuleApprovals;
            lazyModuleTimes = _lazyModuleTimes;
            lazyModuleRelationType = _lazyModuleRelationType;
            lazyModuleSurvey = _lazyModuleSurvey;
            lazyModuleStatus = _lazyModuleStatus;
            lazyModuleSla = _lazyModuleSla;
            lazyModuleCalendar = _lazyModuleCalendar;
            lazyModuleConcurrency = _lazyModuleConcurrency;
            lazyModuleRule = _lazyModuleRule;
            lazyModuleMatrix = _lazyModuleMatrix;
            lazyModuleGroup = _lazyModuleGroup;
            lazyModuleModel = _lazyModuleModel;
            lazyModuleView = _lazyModuleView;
            lazyModuleUsers = _lazyModuleUsers;
            lazyModuleCompanies = _lazyModuleCompanies;
            lazyModuleCIs = _lazyModuleCIs;
            lazyModuleCost = _lazyModuleCost;
            lazyModulRouting = _lazyModulRouting;
            lazyModuleArticleDW = _lazyModuleArticleDW;
            lazyModuleCIDW = _lazyModuleCIDW;
            lazyModuleEventDW = _lazyModuleEventDW;
            lazyModuleProfile = _lazyModuleProfile;
            lazyModuleCatalogs = _lazyModuleCatalogs;
            lazyModuleIntegrations = _lazyModuleIntegrations;
            lazyModuleCI = _lazyModuleCI;
            Container = _Container;
        }

        #endregion

        #region Methods

        #region Add

        /// <summary>
        /// Adds the specified item.
        /// </summary>
        [ExceptionCallHandlerAttribute(PolicyType.Exception)]
        [System.Security.Permissions.PrincipalPermissionAttribute(System.Security.Permissions.SecurityAction.Demand, Role = "Items.Add")]
        public ItemInfo Add(ItemInfo item)
        {
            // One timestamp is taken here and passed down, so every defaulted date and the times,
            // closed-date and note writes of this insert share the same instant.
            DateTime now = DateTime.Now;
            // This path goes through AddInternal, which also runs AddTasks and EvaluateRules;
            // AddImport does not.
            return AddInternal(item, now);
        }

        /// <summary>
        /// Adds a new ticket. This variant is used for Import Operation. Has less validations.
        /// </summary>
        [ExceptionCallHandlerAttribute(PolicyType.Exception)]
        public ItemInfo AddImport(ItemInfo item, int projectId)
        {
            // Unlike the public Add, this entry point carries no PrincipalPermission demand for
            // the Items.Add role.
            DateTime now = DateTime.Now;
            // Complete runs before the insert with the import's projectId and a null second
            // argument, so whatever it sets on item is in place when the private Add reads it.
            this.Complete(item, null, projectId, false, false);
            // Calls the private transactional Add directly, skipping the AddTasks and
            // EvaluateRules steps that AddInternal performs.
            var result = this.Add(item, now);
            // VerifyClosed runs after the private Add has committed its transaction, using the
            // same timestamp as the insert.
            this.VerifyClosed(result, now);
            return result;
        }

        private ItemInfo AddInternal(ItemInfo item, DateTime now)
        {
            // The insert commits inside this call, and the three steps after it run outside that
            // transaction. An exception from any of them leaves the item already stored.
            var result = this.Add(item, now);
            // Tasks, rules and the closed check receive the reloaded result rather than the
            // caller's item, so they see the Id and IdbyProject assigned during the insert.
            this.AddTasks(result, now);
            this.EvaluateRules(result);
            this.VerifyClosed(result, now);
            return result;
        }

        private ItemInfo Add(ItemInfo item, DateTime now)
        {
            ItemInfo inserted = null;
            // Every write below shares this transaction; the using block disposes it after Commit,
            // or after the catch has rolled back.
            using (var ts = this.context.Database.BeginTransaction())
            {
                try
                {
                    // A missing project identifier is replaced by the placeholder "temp", which is
                    // checked after the reload to decide whether to generate an identifier and a
                    // survey token. Example: null becomes "temp" and is later replaced. A
                    // non-empty caller value is kept, and no survey token is requested.
                    item.IdbyProject = string.IsNullOrEmpty(item.IdbyProject) ? "temp" : item.IdbyProject;

                    // The ?? operator only fills values the caller left null, so supplied dates
                    // and user ids are kept. Rev, by contrast, is always reset to 1 for a new
                    // item.
                    item.OpenedDate = item.OpenedDate ?? now;
                    item.ModifiedDate = item.ModifiedDate ?? now;
                    item.ModifierId = item.ModifierId ?? Generic.GetCurrentUser();
                    item.AuthorId = item.AuthorId ?? Generic.GetCurrentUser();
                    item.Rev = 1;

                    this.SetDefaults(item);
                    // ReceptorId takes the responsible value after SetDefaults but before the
                    // integration block. It therefore keeps that value even when an integration
                    // replaces ResponsibleId.
                    item.ReceptorId = item.ResponsibleId;

                    //Integrations
                    var integration = this.GetIntegration(item.Type);
                    // The override happens only when an integration exists for the item's Type and
                    // the item also carries a non-empty InterfaceId. Either one alone leaves
                    // responsible, integration and project unchanged.
                    if (integration != null && !string.IsNullOrEmpty(item.InterfaceId))
                    {
                        item.ResponsibleId = integration.ResponsibleId;
                        item.IntegrationId = integration.Id;
                        item.ProjectId = integration.ProjectId;
                    }

                    //Calcute Costs
                    this.CalcuteCost(item);

                    //Guarda los datos del ticket
                    var model = new ItemOpened(item);
                    // The model is built after the integration and cost steps, so it is stored
                    // with their values.
                    this.moduleOpened.Add(model);

                    // The new Id is read back from the model after the insert and is the key for
                    // every later call in this method.
                    item.Id = model.Id;

                    // The item is reloaded by Id. From here on, inserted rather than item is what
                    // the history rows are built from and what the method returns.
                    inserted = this.moduleOpened.GetCompleteObject(item.Id);

                    // ClosedDate is set on the reloaded object only, not on model. It reaches the
                    // history-warehouse rows and the return value, but is not part of the Update
                    // below.
                    if (inserted.isClosed)
                    {
                        inserted.ClosedDate = now;
                    }

                    // A value still equal to "temp" means no identifier was supplied. GetId
                    // computes one from the reloaded item, a survey token is created for the item,
                    // and the model is written a second time with both.
                    if (inserted.IdbyProject == "temp")
                    {
                        model.IdbyProject = this.GetId(inserted);
                        model.SurveyToken = moduleSurvey.AddbyItem(item.Type, item.Id, item.ModelId, item.StateId);
                        this.moduleOpened.Update(model);
                    }

                    // The model holds the final identifier and token in both cases. They are
                    // copied to the caller's item and to the reloaded object before the history
                    // rows are built.
                    item.IdbyProject = model.IdbyProject;
                    item.SurveyToken = model.SurveyToken;
                    inserted.IdbyProject = model.IdbyProject;
                    inserted.SurveyToken = model.SurveyToken;

                    // Both history-warehouse rows are built from inserted after that copy, so they
                    // carry the final IdbyProject, the SurveyToken and any ClosedDate.
                    var modelHistoric = new ItemDWInfo(inserted);
                    this.moduleDW.Add(modelHistoric);

                    var modelDWLast = new ItemDWLastInfo(inserted);
                    this.moduleDWLast.Add(modelDWLast);

                    // Passing null as the previous state makes the difference list describe the
                    // new item itself, minus the fields GetExclutions returns.
                    var changes = this.moduleHistory.GetDiferences(null, inserted, this.GetExclutions());

                    // Additional fields are optional. When present, their stored changes are
                    // appended to the same list, and the values are added to inserted.Additionals
                    // so the returned object includes them.
                    if (item.Additionals != null)
                    {
                        changes.AddRange(this.moduleFields.UpdatebyItem(item.Additionals, item.Id, item.Type, null, item.ModelId, null, null));
                        inserted.Additionals.AddRange(item.Additionals);
                    }

                    // StateId and ModelId are read with .Value, so a null in either throws
                    // InvalidOperationException here, and the catch then rolls back the whole
                    // insert.
                    this.moduleTimes.AddbyItem(item.Id, item.Type, item.SlaId, item.OlaId, item.UcId, item.StateId.Value, item.CalendarSlaId, item.CalendarOlaId, item.CalendarUcId, item.ModelId.Value, item.CategoryId, item.PriorityId, now);
                    // Approvals receive ResponsibleId and ProjectId after any integration
                    // override, together with the reloaded object.
                    this.moduleApprovals.AddbyItem(item.Id, item.StateId.Value, item.Type, item.ProjectId, item.ModelId, inserted, item.ServiceId, item.CustomerId, item.ResponsibleId);

                    // The creation note carries the item's ModifiedDate, revision 1, visibility
                    // and the full change list as its details.
                    var note = new HistoryInfo
                           {
                               Date = item.ModifiedDate,
                               Type = NoteType.Creation,
                               UserId = item.ModifierId.Value,
                               ItemId = item.Id,
                               ItemRev = item.Rev,
                               Visible = true,
                               ItemType = item.Type,
                               Details = changes
                           };

                    // The note is written before Commit, so it belongs to the same transaction as
                    // the item rows.
                    this.moduleHistory.AddNote(note, now, false);
                    ts.Commit();
                }
                catch (Exception)
                {
                    // Any failure in the block, including one raised by the DAOs and modules
                    // called, rolls back everything written so far. The bare throw then rethrows
                    // the original exception with its stack trace.
                    ts.Rollback();
                    throw;
                }
            }

            // Returns the reloaded object, not the argument. The argument has still been updated
            // with Id, IdbyProject and SurveyToken.
            return inserted;
        }
        #endregion
        #endregion
    }
}
