namespace Renlaza.ASMS.Data.Access
{
	using System;
	using System.Collections.Generic;
	using System.Data.Entity;
	using System.Linq;

	using Renlaza.Common.Exceptions;
	using Context;
	using Entities;
	using Exceptions;

	/// <summary>
	/// Implements a cost DAO
	/// </summary>
	public class CostDAO : BaseDAO<CostInfo, BaseContext>
	{
		/// <summary>
		/// Inicializa una nueva instancia de la clase CostDAO
		/// <remarks>
		/// Creation Date:14/06/2011
		/// </remarks>
		/// </summary>
		/// <param name="context">Instancia del contexto</param>
		/// <remarks>
		/// Creation Date:14/06/2011
		/// </remarks>
		public CostDAO(BaseContext context)
			: base(context)
		{
		}

		/// <summary>
		/// Deletes the <see cref="CostInfo"/> entity
		/// </summary>
		/// <param name="id">Identifier to delete</param>
		public void Delete(int id)
		{
			// The CostInfo passed here carries only Id. No other field is loaded or set.
			this.Delete(new CostInfo() { Id = id });
		}

		/// <summary>
		/// Gets a list by filter
		/// </summary>
		/// <param name="filter">Filter expression</param>
		/// <returns>A collection of <see cref="CostInfo"/></returns>
		public override List<CostInfo> List(System.Linq.Expressions.Expression<Func<CostInfo, bool>> filter = null)
		{
			// base.List already returns a List, so this sort runs in memory. OrderBy is stable, so
			// costs with equal dates keep the order base.List gave.
			return base.List(filter).OrderBy(x => x.Date).ToList();
		}

		/// <summary>
		/// Gets a list of <see cref="CostInfo"/> entities by cost center and date range 
		/// </summary>
		/// <param name="costCenterId">Cost center identifier</param>
		/// <param name="stardate">Start date</param>
		/// <param name="enddate">End date</param>
		/// <param name="type">Cost type</param>
		/// <returns>Collection of the cost</returns>
		public List<CostInfo> ListbyCostCenter(int costCenterId, DateTime stardate, DateTime enddate, CostType type)
		{
			// Both date bounds are inclusive. A cost dated exactly at enddate is included.
			return this.List(x => x.CostCenterId == costCenterId && x.Date >= stardate && x.Date <= enddate && x.Type == type);
		}

		/// <summary>
		/// Gets a list of <see cref="CostInfo"/> entities by cost center and date range 
		/// </summary>
		/// <param name="costCenterIds">Cost center identifier</param>
		/// <param name="stardate">Start date</param>
		/// <param name="enddate">End date</param>
		/// <param name="type">Cost type</param>
		/// <returns>Collection of the cost</returns>
		[ExceptionCallHandler(PolicyType.Business)]
		public List<CostInfo> ListbyCostCenters(int[] costCenterIds, DateTime stardate, DateTime enddate, CostType type)
		{
			// Nullable CostCenterId is read through Value inside the query, so costs with no cost
			// center never match. An empty costCenterIds array gives an empty result. Both date
			// bounds are inclusive.
			var query = this.context.Costs.Where(x => costCenterIds.Contains(x.CostCenterId.Value) && x.Date >= stardate && x.Date <= enddate && x.Type == type);
			var query2 = this.context.CostCenters;

			// Joins the costs with their cost center
			var cost = query.Join(query2, x => x.CostCenterId, y => y.Id, (x, y) => new
			{
				x, CostCenterCode = y.Code //returns new information with the code of the cost center and the costs
			}).ToList();

			// The rows are copied into new CostInfo instances only after ToList, because LINQ to
			// Entities cannot build a mapped entity type inside a query. The copies are created
			// with new, so the context does not track them. Unlike List, this method returns them
			// in no set order.
			return cost.Select(z => new CostInfo()
			{
				Id = z.x.Id,
				CostCenterId = z.x.CostCenterId,
				Name = z.x.Name,
				Description = z.x.Description,
				Date = z.x.Date,
				Value = z.x.Value,
				OriginalValue = z.x.OriginalValue,
				ParentId = z.x.ParentId,
				ItemId = z.x.ItemId,
				Type = z.x.Type,
				CostCenterCode = z.CostCenterCode
			}).ToList();
		}

		/// <summary>
		/// Gets a list of <see cref="CostInfo"/> entities by project and date range 
		/// </summary>
		/// <param name="projectId">Project identifier</param>
		/// <param name="stardate">Start date</param>
		/// <param name="enddate">End date</param>
		/// <param name="type">Cost type</param>
		/// <returns>Collection of the cost</returns>
		public List<CostInfo> ListDates(int projectId, DateTime stardate, DateTime enddate, CostType type)
		{
			// The project's cost center ids come from a subquery in the same expression, so one
			// query does the filtering. Results come back sorted by Date.
			return this.List(x => this.context.CostCenterProjects.Where(y => y.ProjectId == projectId).Select(y => y.CostcenterId).Contains(x.CostCenterId.Value) && x.Date >= stardate && x.Date <= enddate && x.Type == type);
		}

		/// <summary>
		/// Gets a list of <see cref="CostInfo"/> entities by parent identifier
		/// </summary>
		/// <param name="parentId">Parent identifier</param>
		/// <returns>Collection of the cost</returns>
		public List<CostInfo> ListbyParent(int parentId)
		{
			return this.List(x => x.ParentId == parentId);
		}

		/// <summary>
		/// Gets a list of <see cref="CostInfo"/> entities by item Identifier
		/// </summary>
		/// <param name="itemId">The item identifier</param>
		/// <returns>Collection of the cost</returns>
		public List<CostInfo> ListbyItem(int itemId)
		{
			return this.List(x => x.ItemId == itemId);
		}									
	}
}
