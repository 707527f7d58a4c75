namespace Renlaza.CMDB.Business.Rules
{
	using ASMS.Entities;
	using ASMS.Exceptions;
	using CMDB.Data.Access;
	using CMDB.Data.Context;
	using CMDB.Entities;
	using CMDB.Interfaces;
	using System;
	using System.Collections.Generic;
	using System.Security.Permissions;
	using ASMS = Renlaza.ASMS;

	/// <summary>
	/// Modulo de logica de negocio relacionado con las auditorias de configuración
	/// </summary>
	public class Audit : IAudit
	{
		private readonly CMDBContext context;
		private readonly Lazy<AuditDAO> lazyModuleAudit;
		private readonly Lazy<ASMS.Interfaces.IHistory> lazyModuleHistory;

		/// <summary>
		/// The module is created on first access, not when the constructor runs.
		/// </summary>
		private AuditDAO moduleAudit { get { return lazyModuleAudit.Value; } }
		private ASMS.Interfaces.IHistory moduleHistory { get { return lazyModuleHistory.Value; } }


		/// <summary>
		/// Constructor de la clase <see cref="Audit"/>
		/// </summary>
		/// <param name="_context">Contexto</param>
		/// <param name="_lazyModuleAudit">Modulo de auditorias</param>
		/// <param name="_lazyModuleHistory">Módulo de historial</param>
		public Audit(CMDBContext _context, Lazy<AuditDAO> _lazyModuleAudit, Lazy<ASMS.Interfaces.IHistory> _lazyModuleHistory)
		{
			context = _context;
			lazyModuleAudit = _lazyModuleAudit;
			lazyModuleHistory = _lazyModuleHistory;
		}


		/// <summary>
		/// Agrega una auditorias de configuración
		/// </summary>
		/// <param name="audit">Datos de la auditoria</param>
		[ExceptionCallHandler(Common.Exceptions.PolicyType.Business)]
		[PrincipalPermission(SecurityAction.Demand, Role = "Audits.Add")]
		public void Add(AuditInfo audit)
		{
			// One local timestamp is used for both ModifiedDate and the note date, so the two
			// always match.
			DateTime now = DateTime.Now;
			AuditInfo newAudit = null;

			using (var transaction = context.Database.BeginTransaction())
			{
				try
				{
					audit.ModifiedDate = now;
					// ModifierId is read with .Value below. A null here throws, and the
					// transaction is rolled back.
					audit.ModifierId = ASMS.Entities.Generic.GetCurrentUser();

					moduleAudit.Add(audit);

					// Reads audit.Id after moduleAudit.Add, so the note uses the id the audit has
					// once it is added.
					newAudit = moduleAudit.GetObject(audit.Id);
					// The previous state is null because nothing existed before creation.
					List<HistoryDetailInfo> diferences = moduleHistory.GetDiferences(null, newAudit, GetExclutions());
					var newHistory = new HistoryInfo
					{
						Date = now,
						Type = NoteType.Creation,
						UserId = audit.ModifierId.Value,
						ItemId = audit.Id,
						Visible = true,
						ItemType = RenlazaType.Audit,
						Details = diferences
					};
					moduleHistory.AddNote(newHistory, now);
					transaction.Commit();
				}
				catch (Exception)
				{
					// The audit change and its history note are committed together or both
					// discarded, and the original exception is rethrown.
					transaction.Rollback();
					throw;
				}
			}
		}

		/// <summary>
		/// Edita una auditoria de configuración
		/// </summary>
		/// <param name="audit">Datos de la auditoria</param>
		[ExceptionCallHandler(Common.Exceptions.PolicyType.Business)]
		[PrincipalPermission(SecurityAction.Demand, Role = "Audits.Update")]
		public void Update(AuditInfo audit)
		{
			DateTime now = DateTime.Now;
			AuditInfo newAudit = null;

			using (var transaction = context.Database.BeginTransaction())
			{
				try
				{
					AuditInfo oldAudit = moduleAudit.GetObject(audit.Id);
					AuditInfo copyAudit = new AuditInfo();
					// The snapshot is taken before the fields below are overwritten, so the
					// history comparison still has the previous values to compare against.
					ASMS.Entities.Generic.CopyValues(oldAudit, copyAudit);

					oldAudit.Name = audit.Name;
					oldAudit.Description = audit.Description;
					oldAudit.ResponsibleId = audit.ResponsibleId;
					oldAudit.InitialDate = audit.InitialDate;
					oldAudit.FinalDate = audit.FinalDate;
					oldAudit.HasAlarm = audit.HasAlarm;
					oldAudit.AlertDay = audit.AlertDay;
					oldAudit.ProjectId = audit.ProjectId;
					oldAudit.TemplateId = audit.TemplateId;
					oldAudit.ModifiedDate = now;
					oldAudit.ModifierId = ASMS.Entities.Generic.GetCurrentUser();

					// ScheduleFlag is cleared only when the alarm is on and the final date is
					// still after now. In every other case it keeps its stored value.
					if (oldAudit.HasAlarm == true && oldAudit.FinalDate > now)
					{
						oldAudit.ScheduleFlag = false;
					}

					moduleAudit.Update(oldAudit);

					newAudit = moduleAudit.GetObject(oldAudit.Id);
					List<HistoryDetailInfo> diferences = moduleHistory.GetDiferences(copyAudit, newAudit, GetExclutions());

					// An edition note is written only when at least one non-excluded property
					// changed.
					if (diferences.Count > 0)
					{
						var newHistory = new HistoryInfo
						{
							Date = now,
							Type = NoteType.Edition,
							UserId = oldAudit.ModifierId.Value,
							ItemId = copyAudit.Id,
							Visible = true,
							ItemType = RenlazaType.Audit,
							Details = diferences
						};
						moduleHistory.AddNote(newHistory, now);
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
		/// Elimina una auditoria de configuración
		/// </summary>
		/// <param name="id">identificador de la auditoria a eliminar</param>
		[ExceptionCallHandler(Common.Exceptions.PolicyType.Business)]
		[PrincipalPermission(SecurityAction.Demand, Role = "Audits.Delete")]
		public void Delete(int id)
		{
			using (var transaction = context.Database.BeginTransaction())
			{
				try
				{
					AuditInfo audit = moduleAudit.GetObject2(id);
					// Deletion writes no history note.
					moduleAudit.Delete(audit);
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
		/// Obtiene una auditoria por el identificador
		/// </summary>
		/// <param name="auditId">identificador de la auditoria</param>
		/// <returns>Auditoria de configuracion</returns>
		[ExceptionCallHandler(Common.Exceptions.PolicyType.Business)]
		[PrincipalPermission(SecurityAction.Demand, Role = "Audits.GetObject")]
		public AuditInfo Get(int auditId)
		{
			return moduleAudit.GetObject(auditId);
		}

		/// <summary>
		/// Lista auditorias de configuración de un proyecto
		/// </summary>
		/// <returns>Lista de auditorias de configuración</returns>
		[ExceptionCallHandler(Common.Exceptions.PolicyType.Business)]
		public List<AuditInfo> ListbyProject(int projectId)
		{
			return moduleAudit.ListbyProject(projectId);
		}

		/// <summary>
		/// Lista las auditorias de configuración por vencer de un proyecto
		/// </summary>
		/// <returns>Lista de auditorias de configuración por vencer</returns>
		[ExceptionCallHandler(Common.Exceptions.PolicyType.Business)]
		public List<AuditInfo> ListToExpiry(int projectId)
		{
			return moduleAudit.ListToExpiry(projectId);
		}

		/// <summary>
		/// Lista auditorias de configuración pendientes
		/// </summary>
		/// <returns>Lista de auditorias de configuración pendientes</returns>
		[ExceptionCallHandler(Common.Exceptions.PolicyType.Business)]
		public List<AuditInfo> ListPending(DateTime now)
		{
			return moduleAudit.ListPending(now);
		}

		/// <summary>
		/// Obitne las propiedades que no seran tomadas en cuenta en el historial de la auditoria
		/// </summary>
		/// <returns>lista de propiedades excluidas</returns>
		private List<string> GetExclutions()
		{
			// Excludes ModifiedDate, Alarm, every property ending in "Id" (Id, ProjectId,
			// TemplateId, ResponsibleId and so on) and every one starting with "Add". An update
			// that only changes ProjectId or ResponsibleId therefore gives an empty difference
			// list and writes no note.
			var exclutions = new List<string> { "ModifiedDate", "Alarm" };
			exclutions.AddRange(Generic.GetProperties(typeof(AuditInfo)).FindAll(x => x.EndsWith("Id")));
			exclutions.AddRange(Generic.GetProperties(typeof(AuditInfo)).FindAll(x => x.StartsWith("Add")));
			return exclutions;
		}
	}
}
