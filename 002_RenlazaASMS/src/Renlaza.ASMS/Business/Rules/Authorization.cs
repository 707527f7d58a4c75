namespace Renlaza.ASMS.Business.Rules
{
	using System;
	using System.Collections.Generic;

	using Common.Entities;

	using Interfaces;

	using Common.Infraestructure;
	using Data.Context;
	using Common.Security;
	using Exceptions;
	using SortDirectionCode = Renlaza.ASMS.Entities.SortDirectionCode;

	/// <summary>
	/// Implements the IAuthorization interface
	/// </summary>
	public class Authorization : IAuthorization
	{
		/// <summary>
		/// The audit module is resolved on first use, so listing or recording events is what first
		/// builds it.
		/// </summary>
		private readonly Lazy<Common.Interfaces.IAudit> lazyModuleAudit;

		/// <summary>
		/// Auditing module
		/// </summary>
		private Common.Interfaces.IAudit moduleAudit
		{
			get { return lazyModuleAudit.Value; }
		}

		/// <summary>
		/// Inicializa una nueva instancia de la clase Authorization.
		/// </summary>
		public Authorization(Lazy<Common.Interfaces.IAudit> _lazyModuleAudit)
		{
			lazyModuleAudit = _lazyModuleAudit;
		}

		#region IAuthorization members

		/// <summary>
		/// Permite obtener la lista eventos del Log
		/// </summary>
		/// <param name="console">Application code Console</param>
		/// <param name="aplication">Permission aplication</param>
		/// <param name="startIndex">Start index</param>
		/// <param name="pageSize">Size of the page</param>
		/// <param name="count">count</param>
		/// <returns>Returns a list of audit entries</returns>
		[ExceptionCallHandlerAttribute]
		public List<AuditInfo> ListEventLog(ApplicationCode console, ApplicationCode aplication, int startIndex, int pageSize, out int count)
		{
			AuditSearch objSearch = new AuditSearch();
			objSearch.AppCode = aplication;
			objSearch.PageSize = pageSize;
			objSearch.StartIndex = startIndex;
			// Newest entries come first because results are sorted by StartDate descending.
			objSearch.ColumnOrder = "StartDate";
			objSearch.SortDirection = SortDirectionCode.Descending;

			ListDataInfo<AuditInfo> result = this.moduleAudit.Search(objSearch);
			// count comes from the search result, not from the returned page, so the caller can
			// page through all matching entries.
			count = result.Count;
			return result.Data;
		}

		/// <summary>
		/// Audits the specified action id.
		/// </summary>
		/// <param name="actionId">The action id.</param>
		/// <param name="additional">The additional.</param>
		[ExceptionCallHandlerAttribute]
		public void AuditAction(int actionId, string additional = null)
		{
			// Without a current principal and identity, nothing is recorded and the call returns
			// without error.
			RenlazaPrincipal principal = RenlazaPrincipal.Current;
			if (principal != null && principal.RenlazaIdentity != null)
			{
				AuditInfo audit = new AuditInfo()
				{
					Application = ApplicationContext.Instance.AppCode,
					UserId = principal.RenlazaIdentity.Id,
					PermissionId = actionId,
					StartDate = DateTime.Now,
					Additional = additional
				};
				this.AuditAction(audit);
			}
		}

		/// <summary>
		/// Modules the action.
		/// </summary>
		/// <param name="permission">The permission.</param>
		/// <param name="additional">The additional.</param>
		[ExceptionCallHandlerAttribute]
		public void AuditAction(string permission, string additional = null)
		{
			// A permission name missing from the current principal's list yields no id, so no
			// audit entry is written.
			int? actionId = this.GetPermissionId(permission);
			if (actionId.HasValue)
			{
				this.AuditAction(actionId.Value, additional);
			}
		}

		/// <summary>
		/// Permite crear un nuevo registro de log
		/// </summary>
		/// <param name="audit">The audit.</param>
		private void AuditAction(AuditInfo audit)
		{
			//Si existe un proceso del cual llevar cuenta
			if (this.HasAuditory(audit.PermissionId))
			{
				// An entry is stored only when the permission is in the principal's own list and
				// flagged IsAudit; all other actions pass without a record.
				audit = this.moduleAudit.Create(audit);
			}
		}

		/// <summary>
		/// Determines whether [has auditory] [the specified action id].
		/// </summary>
		/// <param name="actionId">The action id.</param>
		/// <returns>
		///   <c>true</c> if [has auditory] [the specified action id]; otherwise, <c>false</c>.
		/// </returns>
		private bool HasAuditory(int actionId)
		{
			// Stays false when there is no principal, no permission list, or no permission with
			// this id.
			bool result = false;
			if (RenlazaPrincipal.Current != null)
			{
				List<PermissionAppInfo> permissions = RenlazaPrincipal.Current.Permissions;
				if (permissions != null)
				{
					PermissionAppInfo permission = permissions.Find(x => x.Id == actionId);
					if (permission != null)
					{
						result = permission.IsAudit;
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Returns the identifier of the permission acoording to its code
		/// </summary>
		/// <param name="permission">The permission.</param>
		/// <returns></returns>
		private int? GetPermissionId(string permission)
		{
			int? result = null;
			if (RenlazaPrincipal.Current != null)
			{
				List<PermissionAppInfo> permissions = RenlazaPrincipal.Current.Permissions;
				if (permissions != null)
				{
					// Find returns the first permission with a matching name, so if names repeat
					// the earlier entry's id is used.
					PermissionAppInfo result1 = permissions.Find(x => x.Name == permission);
					if (result1 != null)
					{
						result = result1.Id;
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Modules the has permission.
		/// </summary>
		/// <param name="permission">The permission.</param>
		/// <param name="applicationCode">The application code.</param>
		/// <returns></returns>
		[ExceptionCallHandlerAttribute]
		public bool HasPermission(string permission, ApplicationCode applicationCode)
		{
			// Without a current principal every permission check answers false.
			bool result = false;
			if (RenlazaPrincipal.Current != null)
			{
				result = RenlazaPrincipal.Current.HasPermission(permission);
			}
			return result;
		}

		#endregion
	}
}
