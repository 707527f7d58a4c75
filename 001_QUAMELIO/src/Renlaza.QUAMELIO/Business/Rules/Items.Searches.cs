/*
 * Runs item searches and saved views for the current user against the Opened, Closed or All item
 * repositories. Every public method reads the current user from Generic.GetCurrentUser(), picks a
 * data module from the RepositoryType value, calls its List method and casts each result row to
 * ItemInfo. The overloads differ in how they build the query (an expression, free text, a
 * SearchCondition list or a view filter) and in how the access level is set. Any RepositoryType
 * value that no case matches returns an empty list.
 */
using System;
using System.Collections.Generic;
using Renlaza.QUAMELIO.Entities;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Exceptions;
using Renlaza.QUAMELIO.Interfaces;
using System.Web;
using Renlaza.ASMS.Interfaces;
using System.Linq;
using System.Web.Script.Serialization;
using System.Linq.Expressions;
using Renlaza.ASMS.Data;
using Renlaza.QUAMELIO.Data.Access;
using Renlaza.Common.Exceptions;

namespace Renlaza.QUAMELIO.Business.Rules
{
	public partial class Items : IItems, IEvaluable, IApprovable, IRelationable, IHistoriable
	{

		#region "Public Methods"

		#region "Search"

		/// <summary>
		/// Passes the caller's access level through as given; it defaults to Total and, unlike the
		/// single-type overloads below, is not derived from a type.
		/// </summary>
		[ExceptionCallHandler(PolicyType.BusinessRule)]
		public List<ItemInfo> Search(Expression<Func<ItemInfo, bool>> filter, int[] projectIds = null, RenlazaType[] types = null, PageInfo pageinfo = null, RepositoryType repository = RepositoryType.Opened, AccessLevel level = AccessLevel.Total)
		{
			var lstItems = new List<ItemInfo>();
			var userId = Generic.GetCurrentUser();

			switch (repository)
			{
				case RepositoryType.Opened:
					// The filter is written against ItemInfo, but each module queries its own
					// entity type, so the expression is converted to ItemOpenedInfo here (and to
					// ItemAllInfo or ItemClosedInfo in the other cases) before it reaches List.
					var filterOpenItem = filter.Cast<ItemInfo, bool, ItemOpenedInfo>(new ItemOpenedInfo());

					// Argument order matches the other module calls: filter, project ids, types,
					// three unused slots, user, organization depth (unused here), level,
					// repository and paging.
					lstItems = moduleOpenedInfo.List(filterOpenItem, projectIds, types, null, null, null, userId, null, level, repository, pageinfo).Select(x => (ItemInfo)x).ToList();
					break;
				case RepositoryType.All:
					var filterItem = filter.Cast<ItemInfo, bool, ItemAllInfo>(new ItemAllInfo());

					lstItems = moduleAllInfo.List(filterItem, projectIds, types, null, null, null, userId, null, level, repository, pageinfo).Select(x => (ItemInfo)x).ToList();
					break;
				case RepositoryType.Closed:
					var filterCloseItem = filter.Cast<ItemInfo, bool, ItemClosedInfo>(new ItemClosedInfo());

					lstItems = moduleClosedInfo.List(filterCloseItem, projectIds, types, null, null, null, userId, null, level, repository, pageinfo).Select(x => (ItemInfo)x).ToList();
					break;
			}

			return lstItems;
		}

		/// <summary>
		/// Free-text search over one optional project and one optional type; the text goes in the
		/// first List argument and the filter-string slot stays null.
		/// </summary>
		[ExceptionCallHandler(PolicyType.BusinessRule)]
		public List<ItemInfo> Search(string text, int? projectId = null, RenlazaType? type = null, PageInfo pageinfo = null, RepositoryType repository = RepositoryType.Opened)
		{
			var lstItems = new List<ItemInfo>();
			// The level comes from the access the user holds for the requested type, so a null
			// type is passed through to Generic.GetAccessLevel as is.
			var level = Generic.GetAccessLevel(type);

			// Caps the level so a value above Total is sent as Total; values below Total pass
			// through unchanged.
			if (level >= AccessLevel.Total)
			{
				level = AccessLevel.Total;
			}

			var userId = Generic.GetCurrentUser();

			switch (repository)
			{
				case RepositoryType.Opened:
					lstItems = moduleOpenedInfo.List(text, null, projectId, type, null, null, null, userId, null, level, repository, pageinfo).Select(x => (ItemInfo)x).ToList();
					break;
				case RepositoryType.All:
					lstItems = moduleAllInfo.List(text, null, projectId, type, null, null, null, userId, null, level, repository, pageinfo)
								.Select(x => (ItemInfo)x).ToList();
					break;
				case RepositoryType.Closed:
					lstItems = moduleClosedInfo.List(text, null, projectId, type, null, null, null, userId, null, level, repository, pageinfo)
								.Select(x => (ItemInfo)x).ToList();
					break;
			}

			return lstItems;
		}

		/// <summary>
		/// Lighter variant of the text search that uses different modules: moduleOpened for open
		/// items and moduleDWLast for anything else.
		/// </summary>
		[ExceptionCallHandler(PolicyType.BusinessRule)]
		public List<ItemInfo> SearchBasic(string text, int? projectId = null, RenlazaType? type = null, PageInfo pageinfo = null, RepositoryType repository = RepositoryType.Opened)
		{
			var lstItems = new List<ItemInfo>();
			var level = Generic.GetAccessLevel(type);

			if (level >= AccessLevel.Total)
			{
				level = AccessLevel.Total;
			}

			var userId = Generic.GetCurrentUser();

			switch (repository)
			{
				case RepositoryType.Opened:
					lstItems = moduleOpened.List(text, null, projectId, type, null, null, null, userId, null, level, repository, pageinfo)
								.Select(x => (ItemInfo)x).ToList();
					break;
				case RepositoryType.All:
				// All and Closed fall through to the same moduleDWLast query, and the repository
				// value is still passed so the module can tell them apart.
				case RepositoryType.Closed:
					lstItems = moduleDWLast.List(text, null, projectId, type, null, null, null, userId, null, level, repository, pageinfo)
								.Select(x => (ItemInfo)x).ToList();
					break;
			}

			return lstItems;
		}

		/// <summary>
		/// Multi-project, multi-type text search; the level is fixed at Total instead of being
		/// looked up per type, since no single type is given.
		/// </summary>
		[ExceptionCallHandler(PolicyType.BusinessRule)]
		public List<ItemInfo> Search(string text, int[] projectIds = null, RenlazaType[] types = null, PageInfo pageinfo = null, RepositoryType repository = RepositoryType.Opened)
		{
			var lstItems = new List<ItemInfo>();
			var level = AccessLevel.Total;
			var userId = Generic.GetCurrentUser();

			switch (repository)
			{
				case RepositoryType.Opened:
					lstItems = moduleOpenedInfo.List(text, null, projectIds, types, null, null, null, userId, null, level, repository, pageinfo).Select(x => (ItemInfo)x).ToList();
					break;
				case RepositoryType.All:
					lstItems = moduleAllInfo.List(text, null, projectIds, types, null, null, null, userId, null, level, repository, pageinfo).Select(x => (ItemInfo)x).ToList();
					break;
				case RepositoryType.Closed:
					lstItems = moduleClosedInfo.List(text, null, projectIds, types, null, null, null, userId, null, level, repository, pageinfo).Select(x => (ItemInfo)x).ToList();
					break;
			}

			return lstItems;
		}

		/// <summary>
		/// Structured search: the condition list becomes a filter string, and the text slot is
		/// passed as null, so only the conditions narrow the result.
		/// </summary>
		[ExceptionCallHandler(PolicyType.BusinessRule)]
		public List<ItemInfo> Search(List<SearchCondition> lstItem, int? projectId = null, RenlazaType? type = null, PageInfo pageinfo = null, RepositoryType repository = RepositoryType.Opened)
		{
			var lstItems = new List<ItemInfo>();
			var level = Generic.GetAccessLevel(type);

			if (level >= AccessLevel.Total)
			{
				level = AccessLevel.Total;
			}

			var currentUserId = Generic.GetCurrentUser();

			// GetFilterQueryList flattens all conditions into one filter string, which is handed
			// to the module's second List argument.
			string filter = SearchCondition.GetFilterQueryList(lstItem);

			switch (repository)
			{
				case RepositoryType.Opened:
					lstItems = moduleOpenedInfo.List(null, filter, projectId, type, null, null, null, currentUserId, null, level, repository, pageinfo).Select(x => (ItemInfo)x).ToList();
					break;
				case RepositoryType.All:
					lstItems = moduleAllInfo.List(null, filter, projectId, type, null, null, null, currentUserId, null, level, repository, pageinfo).Select(x => (ItemInfo)x).ToList();
					break;
				case RepositoryType.Closed:
					lstItems = moduleClosedInfo.List(null, filter, projectId, type, null, null, null, currentUserId, null, level, repository, pageinfo).Select(x => (ItemInfo)x).ToList();
					break;
			}

			return lstItems;
		}

		/// <summary>
		/// Same as the single-project condition search, but it takes arrays of projects and types
		/// and fixes the level at Total.
		/// </summary>
		[ExceptionCallHandler(PolicyType.BusinessRule)]
		public List<ItemInfo> Search(List<SearchCondition> lstItem, int[] projectIds = null, RenlazaType[] types = null, PageInfo pageinfo = null, RepositoryType repository = RepositoryType.Opened)
		{
			var lstItems = new List<ItemInfo>();
			var level = AccessLevel.Total;
			var currentUserId = Generic.GetCurrentUser();

			string filter = SearchCondition.GetFilterQueryList(lstItem);

			switch (repository)
			{
				case RepositoryType.Opened:
					lstItems = moduleOpenedInfo.List(null, filter, projectIds, types, null, null, null, currentUserId, null, level, repository, pageinfo).Select(x => (ItemInfo)x).ToList();
					break;
				case RepositoryType.All:
					lstItems = moduleAllInfo.List(null, filter, projectIds, types, null, null, null, currentUserId, null, level, repository, pageinfo).Select(x => (ItemInfo)x).ToList();
					break;
				case RepositoryType.Closed:
					lstItems = moduleClosedInfo.List(null, filter, projectIds, types, null, null, null, currentUserId, null, level, repository, pageinfo).Select(x => (ItemInfo)x).ToList();
					break;
			}

			return lstItems;
		}

		/// <summary>
		/// Método que consulta los items que devuelve la vista
		/// </summary>
		/// <param name="viewId">Identificador de la vista</param>
		/// <param name="pageinfo">Objeto que contiene los datos de paginación, ordenamiento, etc...</param>
		/// <param name="type">Valor que indica el tipo de consulta</param>
		/// <param name="repository">Valor numerico que indica el repositorio a consultar, los posibles valores son los siguientes: Opened = 1; Closed = 2; All = 3</param>
		[ExceptionCallHandler(PolicyType.BusinessRule)]
		public List<ItemInfo> View(int viewId, int? projectId = null, RenlazaType? type = null, PageInfo pageinfo = null, RepositoryType repository = RepositoryType.Opened)
		{
			var lstItems = new List<ItemInfo>();
			// This level is only a starting value, because GetViewFilter below can replace it with
			// the level stored for the view.
			var level = Generic.GetAccessLevel(type);
			var userId = Generic.GetCurrentUser();
			int? organizationDepth = null;

			// GetViewFilter returns the view's filter string and may overwrite level,
			// organizationDepth and repository by reference. It must run before the switch,
			// because the switch reads the repository value it leaves behind, not necessarily the
			// caller's.
			string filter = GetViewFilter(viewId, ref level, ref organizationDepth, ref repository);

			// Branches on the repository as returned by the view, so a view that is set up for
			// closed items queries the closed module even when the caller passed Opened.
			switch (repository)
			{
				case RepositoryType.Opened:
					// Only the view methods fill the organization-depth slot; it stays null unless
					// GetViewFilter sets it.
					lstItems = moduleOpenedInfo.List(null, filter, projectId, type, null, null, null, userId, organizationDepth, level, repository, pageinfo)
								.Select(x => (ItemInfo)x).ToList();
					break;
				case RepositoryType.All:
					lstItems = moduleAllInfo.List(null, filter, projectId, type, null, null, null, userId, organizationDepth, level, repository, pageinfo)
								.Select(x => (ItemInfo)x).ToList();
					break;
				case RepositoryType.Closed:
					lstItems = moduleClosedInfo.List(null, filter, projectId, type, null, null, null, userId, organizationDepth, level, repository, pageinfo)
								.Select(x => (ItemInfo)x).ToList();
					break;
			}

			return lstItems;
		}

		/// <summary>
		/// Método que consulta los items básicos que devuelve la vista
		/// </summary>
		/// <param name="viewId">Identificador de la vista</param>
		/// <param name="pageinfo">Objeto que contiene los datos de paginación, ordenamiento, etc...</param>
		/// <param name="type">Valor que indica el tipo de consulta</param>
		/// <param name="repository">Valor numerico que indica el repositorio a consultar, los posibles valores son los siguientes: Opened = 1; Closed = 2; All = 3</param>
		[ExceptionCallHandler(PolicyType.BusinessRule)]
		public List<ItemInfo> ViewBasic(int viewId, int? projectId = null, RenlazaType? type = null, PageInfo pageinfo = null, RepositoryType repository = RepositoryType.Opened)
		{
			var lstItems = new List<ItemInfo>();
			// Unlike the search overloads, neither view method caps the level at Total; whatever
			// GetViewFilter leaves is sent on.
			var level = Generic.GetAccessLevel(type);
			var userId = Generic.GetCurrentUser();
			int? organizationDepth = null;

			// Same view resolution as View, with the same reordering rule: the filter, level,
			// depth and repository all come from the view before any query runs.
			string filter = GetViewFilter(viewId, ref level, ref organizationDepth, ref repository);

			switch (repository)
			{
				case RepositoryType.Opened:
					// Uses the lighter module pair also used by SearchBasic: moduleOpened for
					// Opened and moduleDWLast for All and Closed.
					lstItems = moduleOpened.List(null, filter, projectId, type, null, null, null, userId, organizationDepth, level, repository, pageinfo)
								.Select(x => (ItemInfo)x).ToList();
					break;
				case RepositoryType.All:
				case RepositoryType.Closed:
					lstItems = moduleDWLast.List(null, filter, projectId, type, null, null, null, userId, organizationDepth, level, repository, pageinfo)
								.Select(x => (ItemInfo)x).ToList();
					break;
			}

			return lstItems;
		}

		#endregion
		#endregion "Public Methods"

	}
}
