/*
 * Business logic for configuration items (CIs): create, update, delete, reopen and restore them,
 * list and search them, link them to other records, and import or export them as xlsx. Each write
 * keeps the live row and a history row (the DW DAOs) in step inside one database transaction on
 * the shared CMDBContext. Each create or edit also writes a history note, built by comparing the
 * complete object before and after the change. After the transaction commits, additional fields
 * are saved and the rules are evaluated for each project the CI belongs to, outside that
 * transaction. The data modules arrive as Lazy wrappers and are created only when a method first
 * touches them.
 */
namespace Renlaza.CMDB.Business.Rules
{
	using ASMS.Data.Access;
	using ASMS.Entities;
	using ASMS.Exceptions;
	using ASMS.Interfaces;
	using CMDB.Data.Access;
	using CMDB.Data.Context;
	using CMDB.Entities;
	using CMDB.Interfaces;
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Linq;
	using System.Linq.Expressions;
	using System.Security.Permissions;
	using Telerik.Windows.Documents.Spreadsheet.FormatProviders.OpenXml.Xlsx;
	using Telerik.Windows.Documents.Spreadsheet.Model;

	/// <summary>
	/// Modulo de logica de negocio de los elementos de configuración (CI): sus datos, sus relaciones con otros CIs,
	/// items, eventos, artículos, servicios, soportes, proyectos, carpetas, usuarios y auditorias, su grafo,
	/// la importación y exportación y la restauración desde una baseline
	/// </summary>
	public class CI : ICI, ISearchable, IApprovable, IRelationable, IHistoriable, IEvaluable
	{
		/// <summary>
		/// The context is shared with the DAOs. Transactions are opened on it, so that work done by
		/// the DAOs and the rule modules inside a using block commits or rolls back together.
		/// </summary>
		private readonly CMDBContext context;
		/// <summary>
		/// Each dependency is held lazily. No DAO or module is resolved when CI is built; each one
		/// is resolved the first time its property below is read.
		/// </summary>
		private readonly Lazy<CIOpenedDAO> lazyModuleOpened;
		private readonly Lazy<CIDWDAO> lazyModuleDW;
		private readonly Lazy<CISelfOpenedDAO> lazyModuleSelf;
		private readonly Lazy<CISelfDWDAO> lazyModuleSelfDW;
		private readonly Lazy<ProjectCIOpenedDAO> lazyModuleProject;
		private readonly Lazy<CIAuditDAO> lazyModuleAudit;
		private readonly Lazy<CIHistoryDAO> lazyModuleCIHistory;
		private readonly Lazy<ComponentOpenedDAO> lazyModuleComponent;
		private readonly Lazy<UserCIOpenedDAO> lazyModuleUser;
		private readonly Lazy<CIItemOpenedDAO> lazyModuleItem;
		private readonly Lazy<CIItemDWDAO> lazyModuleItemDW;
		private readonly Lazy<EventCIOpenedDAO> lazyModuleEvent;
		private readonly Lazy<EventCIDWDAO> lazyModuleEventDW;
		private readonly Lazy<ArticleCIOpenedDAO> lazyModuleArticle;
		private readonly Lazy<ArticleCIDWDAO> lazyModuleArticleDW;
		private readonly Lazy<ServiceCIOpenedDAO> lazyModuleService;
		private readonly Lazy<ContractCIOpenedDAO> lazyModuleSupport;
		private readonly Lazy<IHistory> lazyModuleHistory;
		private readonly Lazy<IFields> lazyModuleFields;
		private readonly Lazy<IFolders> lazyModuleFolders;
		private readonly Lazy<IRelationType> lazyModuleRelationType;
		private readonly Lazy<IUser> lazyModuleUsers;
		private readonly Lazy<IRule> lazyModuleRule;
		private readonly Lazy<IBaseLine> lazyModuleBaseLine;

		/// <summary>
		/// These properties read Lazy.Value. The first read of each one creates its instance, and
		/// later reads return that same instance.
		/// </summary>
		private CIOpenedDAO moduleOpened { get { return lazyModuleOpened.Value; } }
		private CIDWDAO moduleDW { get { return lazyModuleDW.Value; } }
		private CISelfOpenedDAO moduleSelf { get { return lazyModuleSelf.Value; } }
		private CISelfDWDAO moduleSelfDW { get { return lazyModuleSelfDW.Value; } }
		private ProjectCIOpenedDAO moduleProject { get { return lazyModuleProject.Value; } }
		private CIAuditDAO moduleAudit { get { return lazyModuleAudit.Value; } }
		private CIHistoryDAO moduleCIHistory { get { return lazyModuleCIHistory.Value; } }
		private ComponentOpenedDAO moduleComponent { get { return lazyModuleComponent.Value; } }
		private UserCIOpenedDAO moduleUser { get { return lazyModuleUser.Value; } }
		private CIItemOpenedDAO moduleItem { get { return lazyModuleItem.Value; } }
		private CIItemDWDAO moduleItemDW { get { return lazyModuleItemDW.Value; } }
		private EventCIOpenedDAO moduleEvent { get { return lazyModuleEvent.Value; } }
		private EventCIDWDAO moduleEventDW { get { return lazyModuleEventDW.Value; } }
		private ArticleCIOpenedDAO moduleArticle { get { return lazyModuleArticle.Value; } }
		private ArticleCIDWDAO moduleArticleDW { get { return lazyModuleArticleDW.Value; } }
		private ServiceCIOpenedDAO moduleService { get { return lazyModuleService.Value; } }
		private ContractCIOpenedDAO moduleSupport { get { return lazyModuleSupport.Value; } }
		private IHistory moduleHistory { get { return lazyModuleHistory.Value; } }
		private IFields moduleFields { get { return lazyModuleFields.Value; } }
		private IFolders moduleFolders { get { return lazyModuleFolders.Value; } }
		private IRelationType moduleRelationType { get { return lazyModuleRelationType.Value; } }
		private IUser moduleUsers { get { return lazyModuleUsers.Value; } }
		private IRule moduleRule { get { return lazyModuleRule.Value; } }
		private IBaseLine moduleBaseLine { get { return lazyModuleBaseLine.Value; } }

		/// <summary>
		/// Constructor de la clase <see cref="CI"/>
		/// </summary>
		/// <param name="_context">Contexto de datos</param>
		/// <param name="_lazyModuleOpened">Modulo de datos de los CIs</param>
		/// <param name="_lazyModuleDW">Modulo de datos del historico de los CIs</param>
		/// <param name="_lazyModuleSelf">Modulo de datos de relaciones de ci con otros ci's</param>
		/// <param name="_lazyModuleSelfDW">Modulo de datos del historico de relaciones de ci con otros ci's</param>
		/// <param name="_lazyModuleProject">Modulo de datos de relaciones de ci's con proyectos</param>
		/// <param name="_lazyModuleAudit">Modulo de datos de relaciones de ci's con auditorias</param>
		/// <param name="_lazyModuleCIHistory">Modulo de datos del historial de los CIs en las baselines</param>
		/// <param name="_lazyModuleComponent">Modulo de datos de relaciones de ci's con componentes</param>
		/// <param name="_lazyModuleUser">Modulo de datos de relaciones de ci's con usuarios</param>
		/// <param name="_lazyModuleItem">Modulo de datos de relaciones de ci's con items</param>
		/// <param name="_lazyModuleItemDW">Modulo de datos del historico de relaciones de ci's con items</param>
		/// <param name="_lazyModuleEvent">Modulo de datos de relaciones de ci's con eventos</param>
		/// <param name="_lazyModuleEventDW">Modulo de datos del historico de relaciones de ci's con eventos</param>
		/// <param name="_lazyModuleArticle">Modulo de datos de relaciones de ci's con artículos</param>
		/// <param name="_lazyModuleArticleDW">Modulo de datos del historico de relaciones de ci's con artículos</param>
		/// <param name="_lazyModuleService">Modulo de datos de relaciones de ci's con servicios</param>
		/// <param name="_lazyModuleSupport">Modulo de datos de relaciones de ci's con soportes</param>
		/// <param name="_lazyModuleHistory">Modulo de historial</param>
		/// <param name="_lazyModuleFields">Modulo de campos adicionales</param>
		/// <param name="_lazyModuleFolders">Modulo de carpetas</param>
		/// <param name="_lazyModuleRelationType">Modulo de tipos de relación</param>
		/// <param name="_lazyModuleUsers">Modulo de usuarios</param>
		/// <param name="_lazyModuleRule">Modulo de reglas</param>
		/// <param name="_lazyModuleBaseLine">Modulo de baselines</param>
		public CI(CMDBContext _context, Lazy<CIOpenedDAO> _lazyModuleOpened, Lazy<CIDWDAO> _lazyModuleDW, Lazy<CISelfOpenedDAO> _lazyModuleSelf, Lazy<CISelfDWDAO> _lazyModuleSelfDW, Lazy<ProjectCIOpenedDAO> _lazyModuleProject, Lazy<CIAuditDAO> _lazyModuleAudit, Lazy<CIHistoryDAO> _lazyModuleCIHistory, Lazy<ComponentOpenedDAO> _lazyModuleComponent, Lazy<UserCIOpenedDAO> _lazyModuleUser, Lazy<CIItemOpenedDAO> _lazyModuleItem, Lazy<CIItemDWDAO> _lazyModuleItemDW, Lazy<EventCIOpenedDAO> _lazyModuleEvent, Lazy<EventCIDWDAO> _lazyModuleEventDW, Lazy<ArticleCIOpenedDAO> _lazyModuleArticle, Lazy<ArticleCIDWDAO> _lazyModuleArticleDW, Lazy<ServiceCIOpenedDAO> _lazyModuleService, Lazy<ContractCIOpenedDAO> _lazyModuleSupport, Lazy<IHistory> _lazyModuleHistory, Lazy<IFields> _lazyModuleFields, Lazy<IFolders> _lazyModuleFolders, Lazy<IRelationType> _lazyModuleRelationType, Lazy<IUser> _lazyModuleUsers, Lazy<IRule> _lazyModuleRule, Lazy<IBaseLine> _lazyModuleBaseLine)
		{
			// The constructor only stores the wrappers. Nothing is resolved or queried here.
			context = _context;
			lazyModuleOpened = _lazyModuleOpened;
			lazyModuleDW = _lazyModuleDW;
			lazyModuleSelf = _lazyModuleSelf;
			lazyModuleSelfDW = _lazyModuleSelfDW;
			lazyModuleProject = _lazyModuleProject;
			lazyModuleAudit = _lazyModuleAudit;
			lazyModuleCIHistory = _lazyModuleCIHistory;
			lazyModuleComponent = _lazyModuleComponent;
			lazyModuleUser = _lazyModuleUser;
			lazyModuleItem = _lazyModuleItem;
			lazyModuleItemDW = _lazyModuleItemDW;
			lazyModuleEvent = _lazyModuleEvent;
			lazyModuleEventDW = _lazyModuleEventDW;
			lazyModuleArticle = _lazyModuleArticle;
			lazyModuleArticleDW = _lazyModuleArticleDW;
			lazyModuleService = _lazyModuleService;
			lazyModuleSupport = _lazyModuleSupport;
			lazyModuleHistory = _lazyModuleHistory;
			lazyModuleFields = _lazyModuleFields;
			lazyModuleFolders = _lazyModuleFolders;
			lazyModuleRelationType = _lazyModuleRelationType;
			lazyModuleUsers = _lazyModuleUsers;
			lazyModuleRule = _lazyModuleRule;
			lazyModuleBaseLine = _lazyModuleBaseLine;
		}

		#region CI

		/// <inheritdoc />
		[ExceptionCallHandler(Common.Exceptions.PolicyType.Business)]
		[PrincipalPermission(SecurityAction.Demand, Role = "CIs.GetObject")]
		public CIInfo GetObject(int ciId)
		{
			// Returns null when the id has no row. The additional fields are loaded only for an
			// existing CI, using its id, type and category.
			CIInfo ci = moduleOpened.GetCompleteObject(ciId);
			if (ci != null)
			{
				ci.Additionals = moduleFields.ListDatabyItem(ci.Id, ci.Type, ci.CategoryId);
			}
			return ci;
		}

		/// <inheritdoc />
		[ExceptionCallHandler(Common.Exceptions.PolicyType.Business)]
		[PrincipalPermission(SecurityAction.Demand, Role = "CIs.Add")]
		public CIInfo Add(CIInfo item, int? projectId = null)
		{
			// A single timestamp is used for CreatedDate, ModifiedDate, the history note and its
			// date, so they all match exactly.
			DateTime now = DateTime.Now;
			CIInfo inserted = null;

			using (var transaction = context.Database.BeginTransaction())
			{
				try
				{
					item.CreatedDate = now;
					item.ModifiedDate = now;
					// An author or modifier already set on the item is kept. Only a null one falls
					// back to the current user.
					item.AuthorId = item.AuthorId ?? Generic.GetCurrentUser();
					item.ModifierId = item.ModifierId ?? Generic.GetCurrentUser();
					item.Version = 1;

					var model = new CIOpenedInfo(item);
					moduleOpened.Add(model);
					// The id is read back from the model after the DAO's Add, so that the project
					// link, fields, history row and note below all use the new key.
					item.Id = model.Id;

					// The CI is linked to a project only when one is given. Without a link,
					// EvaluateRules later finds no project and evaluates no rule.
					if (projectId.HasValue)
					{
						moduleProject.Add(item.Id, projectId.Value);
					}
					moduleFields.AddbyItem(item.Id, item.Type, projectId, item.CategoryId);
					// The history table receives a snapshot of the same model, so the first
					// version is stored from the start.
					moduleDW.Add(new CIDWInfo(model));

					// Comparing null with the complete stored object records every property not in
					// GetExclutions as a creation detail.
					inserted = moduleOpened.GetCompleteObject(item.Id);
					moduleHistory.AddNote(new HistoryInfo
					{
						Date = now,
						Type = NoteType.Creation,
						UserId = item.ModifierId.GetValueOrDefault(),
						ItemId = item.Id,
						ItemRev = item.Version,
						Visible = true,
						ItemType = item.Type,
						Details = moduleHistory.GetDiferences(null, inserted, GetExclutions())
					}, now);
					// Committing here makes the CI row, the project link, the fields, the history
					// row and the note permanent together.
					transaction.Commit();
				}
				catch (Exception)
				{
					// On any failure, everything written in the transaction is undone, and the
					// original exception is rethrown to the caller.
					transaction.Rollback();
					throw;
				}
			}

			// Additional field values and the rule evaluation run after the commit, each outside
			// the transaction. A failure there leaves the CI already created.
			UpdateFields(item, projectId);
			EvaluateRules(inserted);
			return inserted;
		}

		/// <inheritdoc />
		[ExceptionCallHandler(Common.Exceptions.PolicyType.Business)]
		[PrincipalPermission(SecurityAction.Demand, Role = "CIs.Update")]
		public CIInfo Update(CIInfo item, int? projectId = null)
		{
			// The diff is kept outside the transaction block so it can be attached to the returned
			// object after the commit.
			DateTime now = DateTime.Now;
			CIInfo updated = null;
			List<HistoryDetailInfo> diferences = null;

			using (var transaction = context.Database.BeginTransaction())
			{
				try
				{
					// The stored CI is read first, so it can serve both as the source of the
					// fields the caller may not change and as the "before" side of the diff.
					CIOpenedInfo old = moduleOpened.GetCompleteObject(item.Id);
					// The creation date, the author and the version come from the stored row, not
					// from the caller. For example, a stored version 3 becomes 4, and a null
					// version becomes 1. PreviousStateId moves only when the state changes: going
					// from state 5 to state 7 stores 5; saving again in state 7 keeps 5. The
					// current user takes precedence over item.ModifierId, which is used only when
					// there is no current user.
					var model = new CIOpenedInfo(item)
					{
						CreatedDate = old.CreatedDate,
						AuthorId = old.AuthorId,
						ModifiedDate = now,
						ModifierId = Generic.GetCurrentUser() ?? item.ModifierId,
						Version = old.Version.GetValueOrDefault() + 1,
						PreviousStateId = old.StateId != item.StateId ? old.StateId : old.PreviousStateId
					};
					moduleOpened.Update(model);
					// Every update appends a new history row, even when nothing visible changed.
					moduleDW.Add(new CIDWInfo(model));

					updated = moduleOpened.GetCompleteObject(item.Id);
					diferences = moduleHistory.GetDiferences(old, updated, GetExclutions());
					// An edition note is written only when at least one compared property differs.
					// A save with no changes leaves no note.
					if (diferences.Count > 0)
					{
						moduleHistory.AddNote(new HistoryInfo
						{
							Date = now,
							Type = NoteType.Edition,
							UserId = model.ModifierId.GetValueOrDefault(),
							ItemId = item.Id,
							ItemRev = model.Version,
							Visible = true,
							ItemType = item.Type,
							Details = diferences
						}, now);
					}
					transaction.Commit();
				}
				catch (Exception)
				{
					transaction.Rollback();
					throw;
				}
			}

			UpdateFields(item, projectId);
			// Changes is set even when empty, so callers such as rule evaluation can see exactly
			// what this update altered.
			updated.Changes = diferences;
			EvaluateRules(updated);
			return updated;
		}

		/// <inheritdoc />
		[ExceptionCallHandler(Common.Exceptions.PolicyType.Business)]
		[PrincipalPermission(SecurityAction.Demand, Role = "CIs.Delete")]
		public void Delete(int ciId, int? projectId = null)
		{
			using (var transaction = context.Database.BeginTransaction())
			{
				try
				{
					// With a project given, only the project link is removed, and the CI and its
					// other relations stay in place.
					if (projectId.HasValue)
					{
						// En la jurisdicción de un proyecto el CI solo sale del proyecto
						moduleProject.Delete(ciId, projectId.Value);
					}
					else
					{
						// The CI is read first because its Type is needed to remove its fields and
						// history.
						CIOpenedInfo ci = moduleOpened.GetObject(ciId);
						// Every dependent row is removed before the CI row itself, which is
						// deleted last. Item and event links hold the CI as the child. Article
						// links hold it as the parent, matching the argument order AddArticle
						// uses.
						moduleSelf.DeletebyParent(ciId);
						moduleSelf.DeletebyChild(ciId);
						moduleItem.DeletebyChild(ciId);
						moduleEvent.DeletebyChild(ciId);
						moduleArticle.DeletebyParent(ciId);
						moduleUser.DeletebyCI(ciId);
						moduleService.DeletebyCI(ciId);
						moduleSupport.DeletebyCI(ciId);
						moduleProject.DeletebyCI(ciId);
						moduleAudit.DeletebyCI(ciId);
						moduleComponent.DeletebyCI(ciId);
						moduleFolders.DeletebyItem(ciId, RenlazaType.CI);
						moduleFields.DeletebyItem(ciId, ci.Type);
						moduleHistory.DeletebyItem(ciId, ci.Type);
						// Baseline entries of the CI are removed inside the same transaction, so a
						// failure at any step keeps the CI and all its links.
						moduleBaseLine.DeletebyCI(ciId);
						moduleOpened.Delete(ci);
					}
					transaction.Commit();
				}
				catch (Exception)
				{
					transaction.Rollback();
					throw;
				}
			}
		}

		/// <inheritdoc />
		[ExceptionCallHandler(Common.Exceptions.PolicyType.Business)]
		public CIInfo ReOpen(int id)
		{
			// Goes through GetObject and Update, so a reopen bumps the version, writes an edition
			// note and evaluates the rules like any edit.
			CIInfo ci = GetObject(id);
			// Only a closed CI with a recorded previous state is changed. Any other CI, or null,
			// is returned unchanged.
			if (ci != null && ci.isClosed && ci.PreviousStateId.HasValue)
			{
				// Because the state now differs from the stored one, Update records the closed
				// state as the new PreviousStateId. For example, closed 9 with previous 3 becomes
				// state 3 with previous 9.
				ci.StateId = ci.PreviousStateId;
				ci = Update(ci);
			}
			return ci;
		}

		/// <inheritdoc />
		[ExceptionCallHandler(Common.Exceptions.PolicyType.Business)]
		public bool Reactivate(int id, int citotal)
		{
			// The second argument is passed to the history DAO in the same position GetbyBaseLine
			// uses for the baseline id. The method returns false, without opening a transaction,
			// when that baseline holds no copy of the CI.
			CIHistoryInfo history = moduleCIHistory.Get(citotal, id);
			if (history == null)
			{
				return false;
			}

			using (var transaction = context.Database.BeginTransaction())
			{
				try
				{
					// The list of differences returned by Restore is not used here. No history
					// note is written and no rules are evaluated.
					Restore(history, DateTime.Now);
					transaction.Commit();
				}
				catch (Exception)
				{
					transaction.Rollback();
					throw;
				}
			}
			return true;
		}

		/// <inheritdoc />
		public List<HistoryDetailInfo> Restore(CIHistoryInfo baseLineCI, DateTime now)
		{
			// Restore opens no transaction of its own and relies on the caller's. An empty list
			// comes back when the CI no longer exists.
			var diferences = new List<HistoryDetailInfo>();
			CIOpenedInfo ci = moduleOpened.GetObject(baseLineCI.Id);
			if (ci != null)
			{
				CIOpenedInfo old = moduleOpened.GetCompleteObject(ci.Id);
				// Only the properties declared for CIInfo are copied from the baseline copy onto
				// the live row. ModifiedDate is then overwritten with the restore time.
				Generic.CopyValues(new CIOpenedInfo(baseLineCI), ci, Generic.GetProperties(typeof(CIInfo)));
				ci.ModifiedDate = now;
				moduleOpened.Update(ci);
				moduleDW.Add(new CIDWInfo(ci));
				// The "before" object is read before the copy and the "after" object after the
				// update, so the result lists what the restore changed.
				diferences = moduleHistory.GetDiferences(old, moduleOpened.GetCompleteObject(ci.Id), GetExclutions());
			}
			return diferences;
		}

		/// <inheritdoc />
		[ExceptionCallHandler(Common.Exceptions.PolicyType.Business)]
		public CIInfo GetbyName(RenlazaType type, string name)
		{
			return moduleOpened.GetbyName(type, name);
		}

		/// <inheritdoc />
		[ExceptionCallHandler(Common.Exceptions.PolicyType.Business)]
		public CIInfo GetbyBaseLine(int baseLineId, int ciId)
		{
			return moduleCIHistory.Get(baseLineId, ciId);
		}

		/// <inheritdoc />
		[ExceptionCallHandler(Common.Exceptions.PolicyType.Business)]
		public int GetItemsActive(int? IdCategory, int? IdGrouping, int? IdProfile, int? IdProject, int? IdUser)
		{
			// The general clause narrows by project, grouping and category. A CI counts as active
			// when its state is one whose Final flag is 0, and the status subquery is composed
			// into the same query.
			Expression<Func<CIOpenedInfo, bool>> clause = moduleOpened.GeneralClause(IdProject, IdGrouping, IdCategory)
				.And(x => context.Status.Where(s => s.Final == 0).Select(s => s.Id).Contains(x.StateId.Value));
			if (IdUser.HasValue)
			{
				// The responsible filter is added only when a user is given. Otherwise, CIs with
				// any responsible, or none, are counted.
				clause = clause.And(x => x.ResponsibleId == IdUser);
			}
			return context.CIOpeneds.Count(clause);
		}

		#endregion

		#region Listas y busquedas

		/// <inheritdoc />
		[ExceptionCallHandler(Common.Exceptions.PolicyType.Business)]
		public List<CIInfo> List(int? projectId = null, int? folderId = null, int? categoryId = null, RenlazaType? type = null, PageInfo pageinfo = null, RepositoryType repository = RepositoryType.Jurisdiction)
		{
			// The first two arguments to the DAO are the free text and the parsed conditions. List
			// passes neither, Search by text passes only the text, and Search by conditions passes
			// only the conditions.
			return moduleOpened.List(null, null, projectId, folderId, categoryId, type, repository, pageinfo).ToList<CIInfo>();
		}

		/// <inheritdoc />
		[ExceptionCallHandler(Common.Exceptions.PolicyType.Business)]
		public List<CIInfo> List(int[] projectIds = null, int[] folderIds = null, int[] categoryIds = null, RenlazaType[] types = null, PageInfo pageinfo = null, RepositoryType repository = RepositoryType.Jurisdiction)
		{
			return moduleOpened.List(null, null, projectIds, folderIds, categoryIds, types, repository, pageinfo).ToList<CIInfo>();
		}

		/// <inheritdoc />
		[ExceptionCallHandler(Common.Exceptions.PolicyType.Business)]
		public List<CIInfo> Search(string text, int? projectId = null, int? folderId = null, int? categoryId = null, RenlazaType? type = null, PageInfo pageinfo = null, RepositoryType repository = RepositoryType.Jurisdiction)
		{
			return moduleOpened.List(text, null, projectId, folderId, categoryId, type, repository, pageinfo).ToList<CIInfo>();
		}

		/// <inheritdoc />
		[ExceptionCallHandler(Common.Exceptions.PolicyType.Business)]
		public List<CIInfo> Search(string text, int[] projectIds = null, int[] folderIds = null, int[] categoryIds = null, RenlazaType[] types = null, PageInfo pageinfo = null, RepositoryType repository = RepositoryType.Jurisdiction)
		{
			return moduleOpened.List(text, null, projectIds, folderIds, categoryIds, types, repository, pageinfo).ToList<CIInfo>();
		}

		/// <inheritdoc />
		[ExceptionCallHandler(Common.Exceptions.PolicyType.Business)]
		public List<CIInfo> Search(List<SearchCondition> lstItem, int? projectId = null, int? folderId = null, int? categoryId = null, RenlazaType? type = null, PageInfo pageinfo = null, RepositoryType repository = RepositoryType.Jurisdiction)
		{
			return moduleOpened.List(null, SearchCondition.GetFilterQueryList(lstItem), projectId, folderId, categoryId, type, repository, pageinfo).ToList<CIInfo>();
		}

		/// <inheritdoc />
		[ExceptionCallHandler(Common.Exceptions.PolicyType.Business)]
		public List<CIInfo> Search(List<SearchCondition> lstItem, int[] projectIds = null, int[] folderIds = null, int[] categoryIds = null, RenlazaType[] types = null, PageInfo pageinfo = null, RepositoryType repository = RepositoryType.Jurisdiction)
		{
			return moduleOpened.List(null, SearchCondition.GetFilterQueryList(lstItem), projectIds, folderIds, categoryIds, types, repository, pageinfo).ToList<CIInfo>();
		}

		/// <inheritdoc />
		[ExceptionCallHandler(Common.Exceptions.PolicyType.Business)]
		public void ListExport(Stream output, int? projectId = null, int? folderId = null, int? categoryId = null, RenlazaType? type = null, PageInfo pageinfo = null, RepositoryType repository = RepositoryType.Jurisdiction)
		{
			Export(List(projectId, folderId, categoryId, type, pageinfo, repository), output);
		}

		/// <inheritdoc />
		[ExceptionCallHandler(Common.Exceptions.PolicyType.Business)]
		public void SearchExport(Stream output, string text, int? projectId = null, int? folderId = null, int? categoryId = null, RenlazaType? type = null, PageInfo pageinfo = null, RepositoryType repository = RepositoryType.Jurisdiction)
		{
			Export(Search(text, projectId, folderId, categoryId, type, pageinfo, repository), output);
		}

		/// <inheritdoc />
		[ExceptionCallHandler(Common.Exceptions.PolicyType.Business)]
		public List<CIInfo> ListbyResponsible(int responsibleId, int[] projectIds = null, int[] folderIds = null, int[] categoryIds = null, RenlazaType[] types = null, PageInfo pageinfo = null, RepositoryType repository = RepositoryType.Jurisdiction)
		{
			// Same as the search by responsible with no text, so the text clause adds no filter.
			return SearchbyResponsible(null, responsibleId, projectIds, folderIds, categoryIds, types, pageinfo, repository);
		}

		/// <inheritdoc />
		[ExceptionCallHandler(Common.Exceptions.PolicyType.Business)]
		public List<CIInfo> SearchbyResponsible(string text, int responsibleId, int[] projectIds = null, int[] folderIds = null, int[] categoryIds = null, RenlazaType[] types = null, PageInfo pageinfo = null, RepositoryType repository = RepositoryType.Jurisdiction)
		{
			// The text, general and responsible clauses are combined with And into one expression
			// before the DAO runs the query.
			var clause = moduleOpened.WhereClause(text).And(moduleOpened.GeneralClause(projectIds, folderIds, categoryIds, types, repository)).And(x => x.ResponsibleId == responsibleId);
			return moduleOpened.List(clause, pageinfo, false).ToList<CIInfo>();
		}

		/// <inheritdoc />
		[ExceptionCallHandler(Common.Exceptions.PolicyType.Business)]
		public List<CIInfo> ListSearchByUser(List<SearchCondition> lstItem, int projectId, int userId, ref int min, int max)
		{
			// The CI ids are a query, not a list, so they become a subquery inside the single
			// query that ListSearch runs.
			var cis = context.UserCIOpeneds.Where(u => u.UserId == userId).Select(u => u.CiId);
			return ListSearch(lstItem, projectId, x => cis.Contains(x.Id), ref min, max);
		}

		/// <inheritdoc />
		[ExceptionCallHandler(Common.Exceptions.PolicyType.Business)]
		public List<CIInfo> ListSearchByCompany(List<SearchCondition> lstItem, int projectId, int companyId, ref int min, int max)
		{
			// Two subqueries are nested: the users of the company, then the CIs assigned to those
			// users.
			var users = context.Users.Where(u => u.CompanyId == companyId).Select(u => u.Id);
			var cis = context.UserCIOpeneds.Where(u => users.Contains(u.UserId)).Select(u => u.CiId);
			return ListSearch(lstItem, projectId, x => cis.Contains(x.Id), ref min, max);
		}

		/// <inheritdoc />
		[ExceptionCallHandler(Common.Exceptions.PolicyType.Business)]
		public List<CIInfo> ListbyProject(int projectId)
		{
			return List(projectId);
		}

		/// <inheritdoc />
		[ExceptionCallHandler(Common.Exceptions.PolicyType.Business)]
		public List<CIInfo> ListbyFolder(int folderId)
		{
			return List(null, folderId);
		}

		/// <inheritdoc />
		[ExceptionCallHandler(Common.Exceptions.PolicyType.Business)]
		public List<CIInfo> ListbySupport(int supportId)
		{
			return moduleOpened.ListbySupport(supportId).ToList<CIInfo>();
		}

		/// <inheritdoc />
		[ExceptionCallHandler(Common.Exceptions.PolicyType.Business)]
		public List<CIInfo> ListbyService(int serviceId, RepositoryType repository = RepositoryType.Jurisdiction)
		{
			// Only RepositoryType.Closed uses the closed-service relations. Every other repository
			// value reads the open ones, and the same rule holds for the other ListbyX methods
			// below.
			return (repository == RepositoryType.Closed ? moduleOpened.ListbyClosedService(serviceId) : moduleOpened.ListbyService(serviceId)).ToList<CIInfo>();
		}

		/// <inheritdoc />
		[ExceptionCallHandler(Common.Exceptions.PolicyType.Business)]
		public List<CIInfo> ListbyAudit(int auditId, RenlazaType targetType)
		{
			return moduleOpened.ListbyAudit(auditId, targetType).ToList<CIInfo>();
		}

		/// <inheritdoc />
		[ExceptionCallHandler(Common.Exceptions.PolicyType.Business)]
		public List<CIInfo> ListByUserResponsible(int userId, int projectId)
		{
			return moduleOpened.ListbyResponsible(userId, projectId).ToList<CIInfo>();
		}

		/// <inheritdoc />
		[ExceptionCallHandler(Common.Exceptions.PolicyType.Business)]
		public List<CIInfo> ListbyUser(int userId, int projectId)
		{
			return moduleOpened.ListbyUser(userId, projectId).ToList<CIInfo>();
		}

		/// <inheritdoc />
		[ExceptionCallHandler(Common.Exceptions.PolicyType.Business)]
		public List<CIInfo> ListbyParent(int ciId, int relationTypeId, RepositoryType repository = RepositoryType.Jurisdiction)
		{
			return (repository == RepositoryType.Closed ? moduleOpened.ListbyClosedParent(ciId, relationTypeId) : moduleOpened.ListbyParent(ciId, relationTypeId)).ToList<CIInfo>();
		}

		/// <inheritdoc />
		[ExceptionCallHandler(Common.Exceptions.PolicyType.Business)]
		public List<CIInfo> ListbyChild(int ciId, int relationTypeId, RepositoryType repository = RepositoryType.Jurisdiction)
		{
			return (repository == RepositoryType.Closed ? moduleOpened.ListbyClosedChild(ciId, relationTypeId) : moduleOpened.ListbyChild(ciId, relationTypeId)).ToList<CIInfo>();
		}

		/// <inheritdoc />
		[ExceptionCallHandler(Common.Exceptions.PolicyType.Business)]
		public List<CIInfo> ListbyParent(int ciId, RenlazaType type, RepositoryType repository = RepositoryType.Jurisdiction)
		{
			return (repository == RepositoryType.Closed ? moduleOpened.ListbyClosedParent(ciId, type) : moduleOpened.ListbyParent(ciId, type)).ToList<CIInfo>();
		}

		/// <inheritdoc />
		[ExceptionCallHandler(Common.Exceptions.PolicyType.Business)]
		public List<CIInfo> ListbyChild(int ciId, RenlazaType type, RepositoryType repository = RepositoryType.Jurisdiction)
		{
			return (repository == RepositoryType.Closed ? moduleOpened.ListbyClosedChild(ciId, type) : moduleOpened.ListbyChild(ciId, type)).ToList<CIInfo>();
		}

		/// <inheritdoc />
		[ExceptionCallHandler(Common.Exceptions.PolicyType.Business)]
		public List<CIInfo> ListbyParentRules(int ciId, int relationTypeId)
		{
			// Each CI returned by the rule query is loaded again by id through List(false, …). A
			// result of N CIs therefore costs N+1 queries.
			return moduleOpened.ListbyParentRules(ciId, relationTypeId).Select(x => (CIInfo)moduleOpened.List(false, y => y.Id == x.Id).First()).ToList();
		}

		/// <inheritdoc />
		[ExceptionCallHandler(Common.Exceptions.PolicyType.Business)]
		public List<CIInfo> ListbyChildRules(int ciId, int relationTypeId)
		{
			return moduleOpened.ListbyChildRules(ciId, relationTypeId).Select(x => (CIInfo)moduleOpened.List(false, y => y.Id == x.Id).First()).ToList();
		}

		/// <inheritdoc />
		[ExceptionCallHandler(Common.Exceptions.PolicyType.Business)]
		public List<CIInfo> ListbyBaseLine(int baseLineId, int relationTypeId)
		{
			return moduleOpened.ListbyBaseLine(baseLineId, relationTypeId).ToList<CIInfo>();
		}

		/// <inheritdoc />
		[ExceptionCallHandler(Common.Exceptions.PolicyType.Business)]
		public List<CIInfo> ListbyItem(int itemId, int relationTypeId, RepositoryType repository = RepositoryType.Jurisdiction)
		{
			return (repository == RepositoryType.Closed ? moduleOpened.ListbyClosedItem(itemId, relationTypeId) : moduleOpened.ListbyItem(itemId, relationTypeId)).ToList<CIInfo>();
		}

		/// <inheritdoc />
		[ExceptionCallHandler(Common.Exceptions.PolicyType.Business)]
		public List<CIInfo> ListbyItem(int itemId, RenlazaType type, RepositoryType repository = RepositoryType.Jurisdiction)
		{
			return (repository == RepositoryType.Closed ? moduleOpened.ListbyClosedItem(itemId, type) : moduleOpened.ListbyItem(itemId, type)).ToList<CIInfo>();
		}

		/// <inheritdoc />
		[ExceptionCallHandler(Common.Exceptions.PolicyType.Business)]
		public List<CIInfo> ListbyItemRules(int itemId, int relationTypeId)
		{
			return moduleOpened.ListbyItemRules(itemId, relationTypeId).Select(x => (CIInfo)moduleOpened.List(false, y => y.Id == x.Id).First()).ToList();
		}

		/// <inheritdoc />
		[ExceptionCallHandler(Common.Exceptions.PolicyType.Business)]
		public List<CIInfo> ListbyEvent(int eventId, int relationTypeId, RepositoryType repository = RepositoryType.Jurisdiction)
		{
			return (repository == RepositoryType.Closed ? moduleOpened.ListbyClosedEvent(eventId, relationTypeId) : moduleOpened.ListbyEvent(eventId, relationTypeId)).ToList<CIInfo>();
		}

		/// <inheritdoc />
		[ExceptionCallHandler(Common.Exceptions.PolicyType.Business)]
		public List<CIInfo> ListbyArticle(int articleId, int relationTypeId, RepositoryType repository = RepositoryType.Jurisdiction)
		{
			return (repository == RepositoryType.Closed ? moduleOpened.ListbyClosedArticle(articleId, relationTypeId) : moduleOpened.ListbyArticle(articleId, relationTypeId)).ToList<CIInfo>();
		}

		/// <inheritdoc />
		[ExceptionCallHandler(Common.Exceptions.PolicyType.Business)]
		public List<CIInfo> ListbyArticle(int articleId, RenlazaType type, RepositoryType repository = RepositoryType.Jurisdiction)
		{
			return (repository == RepositoryType.Closed ? moduleOpened.ListbyClosedArticle(articleId, type) : moduleOpened.ListbyArticle(articleId, type)).ToList<CIInfo>();
		}

		/// <inheritdoc />
		[ExceptionCallHandler(Common.Exceptions.PolicyType.Business)]
		public List<CIInfo> ListbyArticleRules(int articleId, int relationTypeId)
		{
			return moduleOpened.ListbyArticleRules(articleId, relationTypeId).Select(x => (CIInfo)moduleOpened.List(false, y => y.Id == x.Id).First()).ToList();
		}

		/// <inheritdoc />
		[ExceptionCallHandler(Common.Exceptions.PolicyType.Business)]
		public List<CIInfo> SearchnoSupport(string filter, int projectId, int supportId)
		{
			// Lists the CIs of the project that match the filter and are not yet linked to the
			// given support, as candidates to add.
			Expression<Func<CIOpenedInfo, bool>> clause = x => !context.ContractCIOpeneds.Where(s => s.ContractId == supportId).Select(s => s.CIId).Contains(x.Id);
			return moduleOpened.List(clause.And(moduleOpened.GeneralClause(projectId)).And(moduleOpened.WhereClause(filter))).ToList<CIInfo>();
		}

		/// <inheritdoc />
		[ExceptionCallHandler(Common.Exceptions.PolicyType.Business)]
		public List<CIInfo> SearchnoService(string filter, int projectId, int serviceId)
		{
			// Same as the support case, but excludes the CIs already linked to the service.
			Expression<Func<CIOpenedInfo, bool>> clause = x => !context.ServiceCIOpeneds.Where(s => s.ServiceId == serviceId).Select(s => s.CIId).Contains(x.Id);
			return moduleOpened.List(clause.And(moduleOpened.GeneralClause(projectId)).And(moduleOpened.WhereClause(filter))).ToList<CIInfo>();
		}

		/// <inheritdoc />
		[ExceptionCallHandler(Common.Exceptions.PolicyType.Business)]
		public List<CIInfo> SearchnoProject(string filter, int projectId, RenlazaType type)
		{
			return moduleOpened.SearchnoProject(filter, projectId, type).ToList<CIInfo>();
		}

		/// <inheritdoc />
		[ExceptionCallHandler(Common.Exceptions.PolicyType.Business)]
		public List<CIInfo> SearchnoFolder(string filter, int projectId, int folderId, RenlazaType targetType)
		{
			return moduleOpened.SearchnoFolder(filter, projectId, folderId, targetType).ToList<CIInfo>();
		}

		/// <inheritdoc />
		[ExceptionCallHandler(Common.Exceptions.PolicyType.Business)]
		public List<CIInfo> SearchnoParent(string filter, int projectId, int ciId, int relationId, RenlazaType targetType)
		{
			return moduleOpened.SearchnoParent(filter, projectId, ciId, relationId, targetType).ToList<CIInfo>();
		}

		/// <inheritdoc />
		[ExceptionCallHandler(Common.Exceptions.PolicyType.Business)]
		public List<CIInfo> SearchnoChild(string filter, int projectId, int childId, int relationId, RenlazaType targetType)
		{
			return moduleOpened.SearchnoChild(filter, projectId, childId, relationId, targetType).ToList<CIInfo>();
		}

		/// <inheritdoc />
		[ExceptionCallHandler(Common.Exceptions.PolicyType.Business)]
		public List<CIInfo> SearchnoItem(string filter, int projectId, int itemId, int relationId, RenlazaType targetType)
		{
			return moduleOpened.SearchnoItem(filter, projectId, itemId, relationId, targetType).ToList<CIInfo>();
		}

		/// <inheritdoc />
		[ExceptionCallHandler(Common.Exceptions.PolicyType.Business)]
		public List<CIInfo> SearchnoEvent(string filter, int projectId, int eventId, int relationId, RenlazaType targetType)
		{
			return moduleOpened.SearchnoEvent(filter, projectId, eventId, relationId, targetType).ToList<CIInfo>();
		}

		/// <inheritdoc />
		[ExceptionCallHandler(Common.Exceptions.PolicyType.Business)]
		public List<CIInfo> SearchnoAudit(string filter, int projectId, int auditId, RenlazaType targetType)
		{
			return moduleOpened.SearchnoAudit(filter, projectId, auditId, targetType).ToList<CIInfo>();
		}

		/// <inheritdoc />
		[ExceptionCallHandler(Common.Exceptions.PolicyType.Business)]
		public List<CIInfo> SearchnoArticle(string filter, int projectId, int articleId, int relationId, RenlazaType targetType)
		{
			return moduleOpened.SearchnoArticle(filter, projectId, articleId, relationId, targetType).ToList<CIInfo>();
		}

		#endregion

		#region Relaciones

		/// <inheritdoc />
		[ExceptionCallHandler(Common.Exceptions.PolicyType.Business)]
		public void AddCI(int parentId, int childId, int relationId)
		{
			// Every add of a link goes through AddRelation, so the live link and its history copy
			// are written in one transaction, together with the user and the relation type names.
			AddRelation(relationId, (user, type, now) =>
			{
				moduleSelf.Add(parentId, childId, relationId, user.Id, now);
				moduleSelfDW.Add(parentId, childId, relationId, user.Id, user.Name, type.SourceName, type.TargetName, now);
			});
		}

		/// <inheritdoc />
		[ExceptionCallHandler(Common.Exceptions.PolicyType.Business)]
		public void DeleteCI(int parentId, int childId, int relationId)
		{
			// Removal deletes only the live link. The history rows written when the link was added
			// stay.
			moduleSelf.Delete(parentId, childId, relationId);
		}

		/// <inheritdoc />
		[ExceptionCallHandler(Common.Exceptions.PolicyType.Business)]
		public void AddItem(int itemId, int ciId, int relationId)
		{
			AddRelation(relationId, (user, type, now) =>
			{
				moduleItem.Add(itemId, ciId, relationId, user.Id, now);
				moduleItemDW.Add(itemId, ciId, relationId, user.Id, user.Name, type.SourceName, type.TargetName, now);
			});
		}

		/// <inheritdoc />
		[ExceptionCallHandler(Common.Exceptions.PolicyType.Business)]
		public void DeleteItem(int itemId, int ciId, int relationId)
		{
			moduleItem.Delete(itemId, ciId, relationId);
		}

		/// <inheritdoc />
		[ExceptionCallHandler(Common.Exceptions.PolicyType.Business)]
		public void AddEvent(int eventId, int ciId, int relationId)
		{
			AddRelation(relationId, (user, type, now) =>
			{
				moduleEvent.Add(eventId, ciId, relationId, user.Id, now);
				moduleEventDW.Add(eventId, ciId, relationId, user.Id, user.Name, type.SourceName, type.TargetName, now);
			});
		}

		/// <inheritdoc />
		[ExceptionCallHandler(Common.Exceptions.PolicyType.Business)]
		public void DeleteEvent(int eventId, int ciId, int relationId)
		{
			moduleEvent.Delete(eventId, ciId, relationId);
		}

		/// <inheritdoc />
		[ExceptionCallHandler(Common.Exceptions.PolicyType.Business)]
		public void AddArticle(int articleId, int ciId, int relationId)
		{
			AddRelation(relationId, (user, type, now) =>
			{
				// For articles, the CI is passed first to the DAO, the reverse of the method's
				// parameter order.
				moduleArticle.Add(ciId, articleId, relationId, user.Id, now);
				moduleArticleDW.Add(ciId, articleId, relationId, user.Id, user.Name, type.SourceName, type.TargetName, now);
			});
		}

		/// <inheritdoc />
		[ExceptionCallHandler(Common.Exceptions.PolicyType.Business)]
		public void DeleteArticle(int articleId, int ciId, int relationId)
		{
			moduleArticle.Delete(ciId, articleId, relationId);
		}

		/// <inheritdoc />
		[ExceptionCallHandler(Common.Exceptions.PolicyType.Business)]
		public void AddSupport(int ciId, int supportId)
		{
			// These DAOs take the other record's id first and the CI second. No history row is
			// written for supports, services, audits, projects, folders or users.
			moduleSupport.Add(supportId, ciId);
		}

		/// <inheritdoc />
		[ExceptionCallHandler(Common.Exceptions.PolicyType.Business)]
		public void DeleteSupport(int ciId, int supportId)
		{
			moduleSupport.Delete(supportId, ciId);
		}

		/// <inheritdoc />
		[ExceptionCallHandler(Common.Exceptions.PolicyType.Business)]
		public void AddService(int ciId, int serviceId)
		{
			moduleService.Add(serviceId, ciId);
		}

		/// <inheritdoc />
		[ExceptionCallHandler(Common.Exceptions.PolicyType.Business)]
		public void DeleteService(int ciId, int serviceId)
		{
			moduleService.Delete(serviceId, ciId);
		}

		/// <inheritdoc />
		[ExceptionCallHandler(Common.Exceptions.PolicyType.Business)]
		public void AddAudit(int ciId, int auditId)
		{
			moduleAudit.Add(auditId, ciId);
		}

		/// <inheritdoc />
		[ExceptionCallHandler(Common.Exceptions.PolicyType.Business)]
		public void DeleteAudit(int ciId, int auditId)
		{
			moduleAudit.Delete(auditId, ciId);
		}

		/// <inheritdoc />
		[ExceptionCallHandler(Common.Exceptions.PolicyType.Business)]
		public bool hasAudit(int ciId)
		{
			// True when the audit DAO reports at least one audit for the CI at the current time.
			return moduleAudit.hasAudit(ciId, DateTime.Now) > 0;
		}

		/// <inheritdoc />
		[ExceptionCallHandler(Common.Exceptions.PolicyType.Business)]
		public void AddProject(int ciId, int projectId)
		{
			moduleProject.Add(ciId, projectId);
		}

		/// <inheritdoc />
		[ExceptionCallHandler(Common.Exceptions.PolicyType.Business)]
		public void DeleteProject(int ciId, int projectId)
		{
			moduleProject.Delete(ciId, projectId);
		}

		/// <inheritdoc />
		[ExceptionCallHandler(Common.Exceptions.PolicyType.Business)]
		public void AddFolder(int folderId, int ciId)
		{
			moduleFolders.AddItem(folderId, RenlazaType.CI, ciId);
		}

		/// <inheritdoc />
		[ExceptionCallHandler(Common.Exceptions.PolicyType.Business)]
		public void DeleteFolder(int folderId, int ciId)
		{
			moduleFolders.DeleteItem(folderId, RenlazaType.CI, ciId);
		}

		/// <inheritdoc />
		[ExceptionCallHandler(Common.Exceptions.PolicyType.Business)]
		public void AddUser(int userId, int ciId)
		{
			moduleUser.Add(userId, ciId);
		}

		/// <inheritdoc />
		[ExceptionCallHandler(Common.Exceptions.PolicyType.Business)]
		public void DeleteUser(int userId, int ciId)
		{
			moduleUser.Delete(userId, ciId);
		}

		/// <inheritdoc />
		[ExceptionCallHandler(Common.Exceptions.PolicyType.Business)]
		public List<CIInfo> ListGraphItems(int[] ciIds, int[] relationTypeIds, RepositoryType repository = RepositoryType.Jurisdiction)
		{
			return (repository == RepositoryType.Closed ? moduleOpened.ListClosedGraphItems(ciIds, relationTypeIds) : moduleOpened.ListGraphItems(ciIds, relationTypeIds)).ToList<CIInfo>();
		}

		/// <inheritdoc />
		[ExceptionCallHandler(Common.Exceptions.PolicyType.Business)]
		public List<CIRelationInfo> ListGraphRelations(int[] ciIds, int[] relationTypeIds, RepositoryType repository = RepositoryType.Jurisdiction)
		{
			// Relations are always read through the same DAO call, whatever repository is passed.
			return moduleOpened.ListGraphRelations(ciIds, relationTypeIds);
		}

		#endregion

		#region Importación

		/// <inheritdoc />
		[ExceptionCallHandler(Common.Exceptions.PolicyType.Business)]
		public void Import(Stream input, int? projectId = null)
		{
			// Reads only the first worksheet. Row 0 holds the headers: column 0 the CI name, 1 the
			// folder name, 2 the responsible's user name, and 3 to 10 the identifiers of
			// additional fields.
			Worksheet worksheet = new XlsxFormatProvider().Import(input).Worksheets[0];
			// Folders are looked up only for a project. Without one, the folder column is ignored.
			var folders = projectId.HasValue ? moduleFolders.ListbyProjectandType(projectId.Value, RenlazaType.CI) : null;

			// Data starts at row 1 and stops at the first row whose name cell is empty. Each row
			// goes through Add or Update with its own transaction and its own rule evaluation, so
			// rows processed before a failing row stay saved.
			for (int row = 1; !string.IsNullOrEmpty(GetCell(worksheet, row, 0)); row++)
			{
				UserInfo responsible = moduleUsers.GetbyUserName(GetCell(worksheet, row, 2));
				// CIs are matched by name. An existing one is updated, and any other name creates
				// a new CI.
				CIInfo ci = moduleOpened.GetbyName(RenlazaType.CI, GetCell(worksheet, row, 0));
				if (ci == null)
				{
					ci = new CIInfo { Name = GetCell(worksheet, row, 0), Type = RenlazaType.CI, ResponsibleId = responsible?.Id };
					Add(ci, projectId);
				}
				else
				{
					// An unknown or empty user name keeps the current responsible instead of
					// clearing it.
					ci.ResponsibleId = responsible?.Id ?? ci.ResponsibleId;
					Update(ci, projectId);
				}

				var folder = folders?.Find(x => x.Name == GetCell(worksheet, row, 1));
				if (folder != null)
				{
					AddFolder(folder.Id, ci.Id);
				}

				// Columnas de campos adicionales: IP|Software|Hardware|Procesador|Sistema|Memoria|Ubicacion|Nombre
				var fields = moduleFields.ListDatabyItem(ci.Id, RenlazaType.CI, ci.CategoryId);
				// Columns 3 to 10 are matched to the CI's fields by the header text. For example,
				// if cell (0,3) holds a field identifier, the text at (row,3) becomes that field's
				// StringValue. A header that matches no field is skipped.
				for (int column = 3; column < 11; column++)
				{
					var field = fields.Find(x => x.Identifier == GetCell(worksheet, 0, column));
					if (field != null)
					{
						field.StringValue = GetCell(worksheet, row, column);
					}
				}
				moduleFields.UpdateData(fields, ci.Id, RenlazaType.CI, projectId, ci.CategoryId);
			}
		}

		#endregion

		#region Interfaces de enganche

		/// <inheritdoc />
		[ExceptionCallHandler(Common.Exceptions.PolicyType.Business)]
		public List<SearchValue> ListSearchValues(string filter, int projectId, int modelId, RenlazaType type, string searchType)
		{
			// Each CI becomes a pair of its id as text and its name. Only the filter and the
			// project narrow the list.
			return moduleOpened.List(filter, null, projectId).Select(x => new SearchValue { Id = x.Id.ToString(), Name = x.Name }).ToList();
		}

		/// <inheritdoc />
		public void Approve(int itemId, int stateId, int? reasonId, DateTime now, int userId)
		{
			// Goes through Update. That method stamps its own ModifiedDate and takes the current
			// user over userId, using userId only when no user is current.
			CIInfo ci = GetObject(itemId);
			ci.StateId = stateId;
			ci.ReasonId = reasonId;
			ci.ModifiedDate = now;
			ci.ModifierId = userId;
			Update(ci);
		}

		/// <inheritdoc />
		public RelationableInfo GetRelationObject(int id)
		{
			RelationableInfo rel = null;
			// Returns null for an unknown id.
			CIInfo ci = moduleOpened.GetObject(id);
			if (ci != null)
			{
				rel = new RelationableInfo { Id = id, Type = ci.Type, Text = ci.Name };
			}
			return rel;
		}

		/// <inheritdoc />
		public void AddNote(HistoryInfo note)
		{
			// The note is stored as a new history row that copies the last snapshot and carries
			// the note's user, date and plain text. Nothing is written when the CI has no
			// snapshot.
			CIDWInfo last = moduleDW.GetLast(note.ItemId);
			if (last != null)
			{
				moduleDW.Add(new CIDWInfo(last)
				{
					ModifierId = note.UserId,
					ModifiedDate = note.Date,
					Note = note.DescriptionNoHtml
				});
			}
		}

		/// <inheritdoc />
		public void EvaluateRules(List<int> ids)
		{
			foreach (int id in ids)
			{
				EvaluateRules(id);
			}
		}

		/// <inheritdoc />
		public void EvaluateRules(int id)
		{
			// An unknown id gives null, which the private overload skips.
			EvaluateRules(GetObject(id));
		}

		#endregion

		#region Metodos privados

		/// <summary>
		/// Evalua las reglas del tipo del CI en cada proyecto al que pertenece
		/// </summary>
		/// <param name="ci">CI a evaluar</param>
		private void EvaluateRules(CIInfo ci)
		{
			if (ci != null)
			{
				// A child container is used only to read the last position and the geofences, and
				// it is disposed right after. Any hierarchical instances it created are released
				// with it.
				using (var container = Common.Infraestructure.ApplicationContext.Instance.ApplicationContainer.CreateChildContainer())
				{
					ci.LastPosition = container.Resolve<IPositions>().GetLast(ci.Type, ci.Id);
					ci.GeoFences = container.Resolve<IGeoFences>().List();
				}
				// Rules run once for each project the CI belongs to. For example, a CI in projects
				// 2 and 5 is evaluated twice, and a CI with no project is never evaluated. A null
				// category turns into "" through ToString.
				foreach (var project in moduleProject.ListbyCI(ci.Id))
				{
					moduleRule.Evaluate(ci, ci.CategoryId.ToString(), project.ProjectId);
				}
			}
		}

		/// <summary>
		/// Guarda los campos adicionales del CI
		/// </summary>
		/// <param name="item">CI con sus campos adicionales</param>
		/// <param name="projectId">Proyecto de la jurisdicción</param>
		private void UpdateFields(CIInfo item, int? projectId)
		{
			// A null or empty list leaves the stored field values as they are instead of clearing
			// them.
			if (item.Additionals != null && item.Additionals.Count > 0)
			{
				moduleFields.UpdateData(item.Additionals, item.Id, item.Type, projectId, item.CategoryId);
			}
		}

		/// <summary>
		/// Relaciona un CI si existen el tipo de relación y el usuario actual, dejando el registro en el historico
		/// </summary>
		/// <param name="relationId">Tipo de relación</param>
		/// <param name="add">Agrega la relación y su historico (usuario, tipo de relación, fecha)</param>
		private void AddRelation(int relationId, Action<UserInfo, RelationTypeInfo, DateTime> add)
		{
			using (var transaction = context.Database.BeginTransaction())
			{
				try
				{
					DateTime now = DateTime.Now;
					// When there is no current user, or the relation type or the user is not
					// found, nothing is added. The empty transaction still commits, and the caller
					// gets no error.
					int? user = Generic.GetCurrentUser();
					if (user != null)
					{
						RelationTypeInfo type = moduleRelationType.GetObject(relationId);
						UserInfo userObject = moduleUsers.GetObject(user.Value);
						if (type != null && userObject != null)
						{
							// The callback receives the user and the relation type so the history
							// row can store the user's name and the source and target names next
							// to the ids.
							add(userObject, type, now);
						}
					}
					transaction.Commit();
				}
				catch (Exception)
				{
					transaction.Rollback();
					throw;
				}
			}
		}

		/// <summary>
		/// Lista los CIs de un proyecto que cumplen las condiciones y el filtro, entre las posiciones min y max
		/// </summary>
		/// <param name="lstItem">Condiciones</param>
		/// <param name="projectId">Proyecto</param>
		/// <param name="filter">Filtro</param>
		/// <param name="min">Posición inicial; retorna el total de CIs que cumplen</param>
		/// <param name="max">Posición final</param>
		/// <returns>Lista de CIs</returns>
		private List<CIInfo> ListSearch(List<SearchCondition> lstItem, int projectId, Expression<Func<CIOpenedInfo, bool>> filter, ref int min, int max)
		{
			// Conditions, project and the caller's filter are combined into one query.
			var list = moduleOpened.List(moduleOpened.ParsedClause(SearchCondition.GetFilterQueryList(lstItem)).And(moduleOpened.GeneralClause(projectId)).And(filter));
			// For example, min 20 and max 30 skip 20 rows and take 10. After the call, min holds
			// the total count of matching CIs, such as 57.
			var result = list.Skip(min).Take(max - min).ToList<CIInfo>();
			min = list.Count;
			return result;
		}

		/// <summary>
		/// Escribe la lista de CIs en un libro xlsx
		/// </summary>
		/// <param name="list">Lista de CIs</param>
		/// <param name="output">Archivo de salida</param>
		private static void Export(List<CIInfo> list, Stream output)
		{
			var workbook = new Workbook();
			// The sheet gets exactly these properties, in this order, whatever filters produced
			// the list.
			Generic.FillWorksheet(workbook.Worksheets.Add(), list, new List<string> { "Id", "Name", "Description", "TypeName", "CategoryName", "StateName", "ResponsibleName", "ImpactName" });
			new XlsxFormatProvider().Export(workbook, output);
		}

		/// <summary>
		/// Obtiene el texto de una celda
		/// </summary>
		private static string GetCell(Worksheet worksheet, int row, int column)
		{
			// Reads the cell's raw stored text, not its formatted display.
			return worksheet.Cells[row, column].GetValue().Value.RawValue;
		}

		/// <summary>
		/// Obtiene las propiedades que no seran tomadas en cuenta en el historial del CI
		/// </summary>
		/// <returns>lista de propiedades excluidas</returns>
		private static List<string> GetExclutions()
		{
			var exclutions = new List<string> { "ModifiedDate", "CreatedDate", "Version", "StringStatusColor", "StatusColor", "ColorToHex", "Fields", "Additionals", "QRCode", "Changes" };
			// Every CIInfo property whose name ends in "Id" is also excluded, including "Id"
			// itself and keys such as StateId, so diffs list named values rather than raw keys.
			exclutions.AddRange(Generic.GetProperties(typeof(CIInfo)).FindAll(x => x.EndsWith("Id")));
			return exclutions;
		}

		#endregion
	}
}
