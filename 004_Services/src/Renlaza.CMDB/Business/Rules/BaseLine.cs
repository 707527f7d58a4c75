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
	using ASMS = Renlaza.ASMS;

	/// <summary>
	/// Modulo de logica de negocio de baseline
	/// </summary>
	public class BaseLine : IBaseLine
	{
		/// <summary>
		/// The context is kept so that each public operation can run all DAO calls inside one
		/// database transaction.
		/// </summary>
		private readonly CMDBContext context;
		private readonly Lazy<BaseLineDAO> lazyModuleBaseLine;
		private readonly Lazy<BaseLineCIDAO> lazyModuleBaseLineCI;
		private readonly Lazy<CIHistoryDAO> lazyModuleCIHistory;
		private readonly Lazy<CISelfHistoryDAO> lazyModulebaselineSelf;
		private readonly Lazy<UserCIHistoryDAO> lazyModulebaselineUser;
		private readonly Lazy<ComponentHistoryDAO> lazyModulebaselineComponent;
		private readonly Lazy<CISelfOpenedDAO> lazyModuleSelf;
		private readonly Lazy<ASMS.Data.Access.UserCIOpenedDAO> lazyModuleUser;
		private readonly Lazy<ComponentOpenedDAO> lazyModuleComponent;
		private readonly Lazy<ASMS.Interfaces.IFields> lazyModuleFields;
		private readonly Lazy<ASMS.Interfaces.IHistory> lazyModuleHistory;
		private readonly Lazy<ICI> lazyModuleCI;

		/// <summary>
		/// Each DAO is created on first use, so an operation builds only the ones it touches.
		/// </summary>
		private BaseLineDAO moduleBaseLine { get { return lazyModuleBaseLine.Value; } }
		private BaseLineCIDAO moduleBaseLineCI { get { return lazyModuleBaseLineCI.Value; } }
		private CIHistoryDAO moduleCIHistory { get { return lazyModuleCIHistory.Value; } }
		private CISelfHistoryDAO modulebaselineSelf { get { return lazyModulebaselineSelf.Value; } }
		private UserCIHistoryDAO modulebaselineUser { get { return lazyModulebaselineUser.Value; } }
		private ComponentHistoryDAO modulebaselineComponent { get { return lazyModulebaselineComponent.Value; } }
		private CISelfOpenedDAO moduleSelf { get { return lazyModuleSelf.Value; } }
		private ASMS.Data.Access.UserCIOpenedDAO moduleUser { get { return lazyModuleUser.Value; } }
		private ComponentOpenedDAO moduleComponent { get { return lazyModuleComponent.Value; } }
		private ASMS.Interfaces.IFields moduleFields { get { return lazyModuleFields.Value; } }
		private ASMS.Interfaces.IHistory moduleHistory { get { return lazyModuleHistory.Value; } }
		private ICI moduleCI { get { return lazyModuleCI.Value; } }

		/// <summary>
		/// Constructor de la clase <see cref="BaseLine"/>
		/// </summary>
		/// <param name="_context">Contexto de datos</param>
		/// <param name="_lazyModuleBaseLine">Modulo de datos de baseline</param>
		/// <param name="_lazyModuleBaseLineCI">Modulo de datos de relación de ci y baselines</param>
		/// <param name="_lazyModuleCIHistory">Modulo de datos del historial de los CIs en la baseline</param>
		/// <param name="_lazyModulebaselineSelf">Modulo de datos de historial de relaciones con otros ci's en la base line</param>
		/// <param name="_lazyModulebaselineUser">Modulo de datos de historial de relaciones con usuarios en la base line</param>
		/// <param name="_lazyModulebaselineComponent">Modulo de datos del historial de relaciones de ci con componentes en la base line</param>
		/// <param name="_lazyModuleSelf">Modulo de datos de relaciones de ci con otros ci's</param>
		/// <param name="_lazyModuleUser">Modulo de datos de relaciones de ci's con usuarios</param>
		/// <param name="_lazyModuleComponent">Modulo de datos de relaciones de ci's con componentes</param>
		/// <param name="_lazyModuleFields">Modulo de datos de campos</param>
		/// <param name="_lazyModuleHistory">Modulo de datos de historial</param>
		/// <param name="_lazyModuleCI">Modulo de datos de CI</param>
		public BaseLine(CMDBContext _context, Lazy<BaseLineDAO> _lazyModuleBaseLine, Lazy<BaseLineCIDAO> _lazyModuleBaseLineCI, Lazy<CIHistoryDAO> _lazyModuleCIHistory, Lazy<CISelfHistoryDAO> _lazyModulebaselineSelf, Lazy<UserCIHistoryDAO> _lazyModulebaselineUser, Lazy<ComponentHistoryDAO> _lazyModulebaselineComponent, Lazy<CISelfOpenedDAO> _lazyModuleSelf, Lazy<ASMS.Data.Access.UserCIOpenedDAO> _lazyModuleUser, Lazy<ComponentOpenedDAO> _lazyModuleComponent, Lazy<ASMS.Interfaces.IFields> _lazyModuleFields, Lazy<ASMS.Interfaces.IHistory> _lazyModuleHistory, Lazy<ICI> _lazyModuleCI)
		{
			context = _context;
			lazyModuleBaseLine = _lazyModuleBaseLine;
			lazyModuleBaseLineCI = _lazyModuleBaseLineCI;
			lazyModuleCIHistory = _lazyModuleCIHistory;
			lazyModulebaselineSelf = _lazyModulebaselineSelf;
			lazyModulebaselineUser = _lazyModulebaselineUser;
			lazyModulebaselineComponent = _lazyModulebaselineComponent;
			lazyModuleSelf = _lazyModuleSelf;
			lazyModuleUser = _lazyModuleUser;
			lazyModuleComponent = _lazyModuleComponent;
			lazyModuleFields = _lazyModuleFields;
			lazyModuleHistory = _lazyModuleHistory;
			lazyModuleCI = _lazyModuleCI;
		}

		/// <summary>
		/// Agrega un CI y sus relaciones a una baseline
		/// </summary>
		/// <param name="ciId">Identificador del item a agregar</param>
		/// <param name="baseLineId">Identificador de la baseline</param>
		/// <param name="now">Fecha de radicación</param>
		private void Add(int ciId, int baseLineId, DateTime now)
		{
			// Returning early when the CI is already in the baseline avoids duplicate snapshots.
			// It also ends the project recursion on cyclic relations.
			if (!moduleBaseLineCI.Exist(ciId, baseLineId))
			{
				var ci = moduleCI.GetObject(ciId);
				if (ci != null)
				{
					// The membership row is written before the relation loops so that recursive
					// calls and the checks below see this CI as present.
					moduleBaseLineCI.Add(ciId, baseLineId);
					var cihh = new CIHistoryInfo(ci)
					{
						BaseLineId = baseLineId
					};
					moduleCIHistory.Add(cihh);

					foreach (var relation in moduleSelf.List(x => x.ParentId == ciId))
					{
						var relationhh = new CISelfHistoryInfo(relation)
						{
							BaseLineId = baseLineId
						};
						// Each CI-to-CI relation is stored once, when the first of its two ends is
						// added. The later end skips it here.
						if (!moduleBaseLineCI.Exist(relation.ChildId, baseLineId))
							modulebaselineSelf.Add(relationhh);

						// Only projects pull their related CIs into the same baseline, in both
						// directions. The recursion is bounded by the Exist check above.
						if (ci.Type == RenlazaType.Project)
						{
							Add(relation.ChildId, baseLineId, now);
						}
					}

					foreach (var relation in moduleSelf.List(x => x.ChildId == ciId))
					{
						var relationhh = new CISelfHistoryInfo(relation)
						{
							BaseLineId = baseLineId
						};
						if (!moduleBaseLineCI.Exist(relation.ParentId, baseLineId))
							modulebaselineSelf.Add(relationhh);

						if (ci.Type == RenlazaType.Project)
						{
							Add(relation.ParentId, baseLineId, now);
						}
					}

					// User and component relations hang off a single CI, so they are copied
					// without a duplicate check.
					foreach (var relation in moduleUser.List(x => x.CiId == ciId))
					{
						var relationhh = new UserCIHistoryInfo(relation)
						{
							BaseLineId = baseLineId
						};
						modulebaselineUser.Add(relationhh);
					}
					foreach (var relation in moduleComponent.ListbyCI(ciId))
					{
						var relationhh = new ComponentHistoryInfo(relation) { BaseLineId = baseLineId };
						modulebaselineComponent.Add(relationhh);
					}
					moduleFields.Baseline(ci.Id, ci.Type, baseLineId);
				}
			}
		}

		/// <summary>
		/// Crea un nuevo baseline para un CI
		/// </summary>
		/// <param name="ciId">Identificador del CI</param>
		/// <param name="type">Tipo del CI</param>
		/// <param name="description">Descripción de la Baseline</param>
		/// <param name="now">Fecha y hora en que se crea la baseline</param>
		public void Add(int ciId, RenlazaType type, string description, DateTime now)
		{
			var baseLine = new BaseLineInfo();
			baseLine.CreateDate = now;
			// A current user is required. With none, .Value throws and the caller's transaction
			// rolls back.
			baseLine.UserId = ASMS.Entities.Generic.GetCurrentUser().Value;
			baseLine.Description = description;
			// The baseline is saved first so that its generated Id can be used as ItemRev in the
			// history note.
			moduleBaseLine.Add(baseLine);

			var newHistory = new HistoryInfo
			{
				Date = now,
				Type = NoteType.BaseLine,
				UserId = baseLine.UserId,
				ItemRev = baseLine.Id,
				ItemId = ciId,
				Visible = true,
				ItemType = type,
				Description = description,
				DescriptionNoHtml = description
			};
			moduleHistory.AddNote(newHistory, now);
			// Only the starting CI is passed. Related project CIs are added by the recursion.
			Add(ciId, baseLine.Id, now);
		}

		/// <summary>
		/// Crea un nuevo baseline para un CI
		/// </summary>
		/// <param name="ciId">Identificador del CI</param>
		/// <param name="type">Tipo del CI</param>
		/// <param name="description">Descripción de la Baseline</param>
		[ExceptionCallHandler(Common.Exceptions.PolicyType.Business)]
		public void Add(int ciId, RenlazaType type, string description)
		{
			using (var transaction = context.Database.BeginTransaction())
			{
				try
				{
					// Local server time is used. The same instant stamps the baseline, the note
					// and all snapshots.
					DateTime now = DateTime.Now;
					Add(ciId, type, description, now);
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
		/// Restura un ci de acuerdo a la baseline
		/// </summary>
		/// <param name="baseLineCI">Item a retornar</param>
		/// <param name="now">fecha del roll back</param>
		/// <param name="restored">Ids de los items ya restaurados en esta restauración</param>
		private void Restore(CIHistoryInfo baseLineCI, DateTime now, HashSet<int> restored)
		{
			// HashSet.Add returns false for a repeated id. Each CI is therefore restored at most
			// once per run, even with cyclic project relations.
			if (!restored.Add(baseLineCI.Id))
				return;
			var diferences = moduleCI.Restore(baseLineCI, now);

			var restoreAttachments = moduleFields.Restore(baseLineCI.Id, baseLineCI.Type, baseLineCI.BaseLineId, now);
			diferences.AddRange(restoreAttachments);

			// A rollback note is written only when the CI or its fields actually changed.
			if (diferences.Count > 0)
			{
				var newHistory = new HistoryInfo
				{
					Date = now,
					Type = NoteType.RollBack,
					UserId = (int)baseLineCI.ModifierId,
					ItemId = baseLineCI.Id,
					Visible = true,
					ItemType = baseLineCI.Type,
					Details = diferences
				};
				moduleHistory.AddNote(newHistory, now);
			}

			// Current child-side relations are deleted before the snapshot is re-added. Reversing
			// the order would remove the restored rows.
			moduleSelf.DeletebyChild(baseLineCI.Id);
			foreach (var item in modulebaselineSelf.ListParentbyBaseLine(baseLineCI.BaseLineId, baseLineCI.Id))
			{
				var relation = new CISelfOpenedInfo(item);
				moduleSelf.Add(relation);
				if (baseLineCI.Type == RenlazaType.Project)
				{
					// For projects, the related CI is restored from the same baseline,
					// recursively.
					var lastBaseLineCi = moduleCIHistory.Get(baseLineCI.BaseLineId, item.ParentId);
					Restore(lastBaseLineCi, now, restored);
				}
			}

			moduleSelf.DeletebyParent(baseLineCI.Id);
			foreach (var item in modulebaselineSelf.ListChildbyBaseLine(baseLineCI.BaseLineId, baseLineCI.Id))
			{
				var relation = new CISelfOpenedInfo(item);
				moduleSelf.Add(relation);
				if (baseLineCI.Type == RenlazaType.Project)
				{
					var lastBaseLineCi = moduleCIHistory.Get(baseLineCI.BaseLineId, item.ChildId);
					Restore(lastBaseLineCi, now, restored);
				}
			}

			moduleUser.DeletebyCI(baseLineCI.Id);
			foreach (var item in modulebaselineUser.ListbyBaseLine(baseLineCI.BaseLineId, baseLineCI.Id))
			{
				var relation = new ASMS.Entities.UserCIOpenedInfo(item);
				moduleUser.Add(relation);
			}

			moduleComponent.DeletebyCI(baseLineCI.Id);
			foreach (var item in modulebaselineComponent.ListbyBaseLine(baseLineCI.BaseLineId, baseLineCI.Id))
			{
				var relation = new ComponentOpenedInfo(item);
				moduleComponent.Add(relation);
			}
		}

		/// <summary>
		/// Aplica un rollback de un ci de acuerdo a una referencia de baseline
		/// </summary>
		/// <param name="baseLineId">Referencia a baseline</param>
		[ExceptionCallHandler(Common.Exceptions.PolicyType.Business)]
		public void Restore(int baseLineId)
		{
			// An unknown baseline id commits an empty transaction and changes nothing.
			using (var transaction = context.Database.BeginTransaction())
			{
				try
				{
					if (moduleBaseLine.GetObject(baseLineId) != null)
					{
						DateTime now = DateTime.Now;
						var restored = new HashSet<int>();
						foreach (var item in moduleCIHistory.ListbyBaseLine(baseLineId))
						{
							Restore(item, now, restored);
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
		/// Aplica un rollback de un ci de acuerdo a la ultima baseline
		/// </summary>
		/// <param name="ciId">identificador de ci</param>
		[ExceptionCallHandler(Common.Exceptions.PolicyType.Business)]
		public void RestoreLast(int ciId)
		{
			using (var transaction = context.Database.BeginTransaction())
			{
				try
				{
					// Every CI snapshotted in the baseline returned by GetLast is restored, not
					// only ciId.
					var lastBaseLine = moduleBaseLine.GetLast(ciId);
					if (lastBaseLine != null)
					{
						DateTime now = DateTime.Now;
						var restored = new HashSet<int>();
						foreach (var item in moduleCIHistory.ListbyBaseLine(lastBaseLine.Id))
						{
							Restore(item, now, restored);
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
		/// Lista las baseline de un CI
		/// </summary>
		/// <param name="ciId">Identificador del CI</param>
		/// <returns>Lista de baselines</returns>
		[ExceptionCallHandler(Common.Exceptions.PolicyType.Business)]
		public System.Collections.Generic.List<BaseLineInfo> ListbyCI(int ciId)
		{
			return moduleBaseLine.ListbyCI(ciId);
		}

		/// <summary>
		/// Elimina todas las baseline de un CI
		/// </summary>
		/// <param name="itemId">Identificador del Ci</param>
		public void DeletebyCI(int itemId)
		{
			// Snapshot rows are removed before the baseline-CI links and baselines they belong to.
			moduleCIHistory.DeletebyCI(itemId);
			modulebaselineSelf.DeletebyCI(itemId);
			modulebaselineUser.DeletebyCI(itemId);
			modulebaselineComponent.DeletebyCI(itemId);
			moduleBaseLineCI.DeletebyCI(itemId);
			moduleBaseLine.DeletebyCI(itemId);
		}
	}
}
