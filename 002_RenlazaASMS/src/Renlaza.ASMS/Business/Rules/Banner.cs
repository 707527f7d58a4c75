using Renlaza.ASMS.Data.Access;
namespace Renlaza.ASMS.Business.Rules
{
	using System;
	using System.Collections.Generic;

	using Entities;

	using Interfaces;


	using Data.Context;
	using Exceptions;
	using System.Security.Permissions;

	/// <summary>
	/// Defines methods to banner management
	/// </summary>
	public class Banner : IBanner
	{
		private readonly ASMSContext context;
		private readonly Lazy<BannerDAO> lazyModuleBanner;

		private BannerDAO moduleBanner
		{
			get { return lazyModuleBanner.Value; }
		}

		/// <summary>
		/// Inicializa una nueva instancia de la clase Banner.
		/// </summary>
		public Banner(ASMSContext _context, Lazy<BannerDAO> _lazyModuleBanner)
		{
			context = _context;
			lazyModuleBanner = _lazyModuleBanner;
		}

		/// <summary>
		/// Permite listar banners
		/// </summary>
		/// <returns>Returns a list of banners</returns>
		[ExceptionCallHandlerAttribute]
		public List<BannerInfo> List(int projectId)
		{
			return this.moduleBanner.List();
		}

		/// <summary>
		/// Permite listar banners por proyecto
		/// </summary>
		/// <param name="projectId">The project identifier.</param>
		/// <returns>
		/// Returns a list of banners
		/// </returns>
		[ExceptionCallHandlerAttribute]
		[PrincipalPermission(SecurityAction.Demand, Role = "Banners.List")]
		public List<BannerInfo> ListbyProject(int projectId)
		{
			return this.moduleBanner.ListbyProject(projectId);
		}

		/// <summary>
		/// Permite listar los banners por proyecto
		/// </summary>
		/// <param name="filter">The filter.</param>
		/// <param name="projectId">The project identifier.</param>
		/// <returns>
		/// Returns a list of banners
		/// </returns>
		[ExceptionCallHandlerAttribute]
		[PrincipalPermission(SecurityAction.Demand, Role = "Banners.List")]
		public List<BannerInfo> SearchbyProject(string filter, int projectId)
		{
			return this.moduleBanner.SearchbyProject(filter, projectId);
		}

		/// <summary>
		/// Permite agregar un Banner
		/// </summary>
		/// <param name="item">Entidad Banner</param>
		[ExceptionCallHandlerAttribute]
		[PrincipalPermission(SecurityAction.Demand, Role = "Banners.Add")]
		public void Add(BannerInfo item)
		{
			// Saving the banner and deactivating the project's other banners share one
			// transaction, so either both persist or neither does.
			using (var transaction = context.Database.BeginTransaction())
			{
				try
				{
					this.moduleBanner.Add(item);
					UpdateNotDefaultBanners(item);
					transaction.Commit();
				}
				catch (Exception)
				{
					transaction.Rollback();
					// Rethrown after rollback so the caller and the exception handler still see
					// the original failure.
					throw;
				}
			}
		}

		/// <summary>
		/// Permite actualizar un Banner
		/// </summary>
		/// <param name="item">Entidad Banner</param>
		[ExceptionCallHandlerAttribute]
		[PrincipalPermission(SecurityAction.Demand, Role = "Banners.Update")]
		public void Update(BannerInfo item)
		{
			using (var transaction = context.Database.BeginTransaction())
			{
				try
				{
					this.moduleBanner.Update(item);
					UpdateNotDefaultBanners(item);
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
		/// Delete a Banner
		/// </summary>
		/// <param name="bannerId">The banner identifier.</param>
		[ExceptionCallHandlerAttribute]
		[PrincipalPermission(SecurityAction.Demand, Role = "Banners.Delete")]
		public void Delete(int bannerId)
		{
			// Wrapped in a transaction like Add and Update, so a failed delete is rolled back.
			using (var transaction = context.Database.BeginTransaction())
			{
				try
				{
					this.moduleBanner.Delete(bannerId);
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
		/// Permite obtener los datos de un banner
		/// </summary>
		/// <param name="id">Codigo del tipo banner</param>
		/// <returns>Returns a banner entity</returns>
		[ExceptionCallHandlerAttribute]
		[PrincipalPermission(SecurityAction.Demand, Role = "Banners.GetObject")]
		public BannerInfo GetObject(int id)
		{
			return this.moduleBanner.GetObject(id);
		}

		#region Auxiliars Methods

		/// <summary>
		/// Permite actualizar los banner que no sean default
		/// </summary>
		/// <param name="item">Entidad Banner</param>
		private void UpdateNotDefaultBanners(BannerInfo item)
		{
			// Only an active banner (Active == 1) triggers this, which keeps at most one active
			// banner per project from this path. ProjectId must have a value here, or Value
			// throws.
			if (item.Active == 1)
			{
				// item.Id excludes the saved banner itself, so it keeps Active = 1 while the
				// others of its project get 0.
				foreach (BannerInfo itemBanner in moduleBanner.ListOthersOfProject(item.ProjectId.Value, item.Id))
				{
					itemBanner.Active = 0;
					this.moduleBanner.Update(itemBanner);
				}
			}
		}

		#endregion
	}
}
