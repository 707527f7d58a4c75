namespace Renlaza.CMDB.Data.Access
{
	using System.Collections.Generic;
	using System.Linq;
	using Renlaza.ASMS.Data.Access;
	using Renlaza.CMDB.Data.Context;
	using Renlaza.CMDB.Entities;
	using Renlaza.ASMS.Exceptions;
	using Common.Exceptions;

	/// <summary>
	/// Represents the class which handles the <see cref="CISelfHistoryInfo"/> class
	/// </summary>
	public class CISelfHistoryDAO : BaseDAO<CISelfHistoryInfo, CMDBContext>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="CISelfHistoryDAO"/> class.
		/// </summary>
		/// <param name="context">The context of the CMDB</param>
		public CISelfHistoryDAO(CMDBContext context)
			: base(context)
		{
		}

		/// <summary>
		/// Add the Self History
		/// </summary>
		/// <param name="item">Full Complete Self History</param>
		[ExceptionCallHandler(PolicyType.BusinessPolicy)]
		public override void Add(CISelfHistoryInfo item)
		{
			// Only entities already tracked by this context are checked, not the database, so a
			// matching row that was never loaded here does not block the insert. A tracked
			// duplicate with the same ParentId, ChildId, TypeId and BaseLineId is skipped without
			// saving.
			if (this.context.CISelfHistorys.Local.FirstOrDefault(x => x.ParentId == item.ParentId && x.ChildId == item.ChildId && x.TypeId == item.TypeId && x.BaseLineId == item.BaseLineId) == null)
			{
				// The item is saved at once, so each added history is its own round trip.
				this.context.Entry(item).State = System.Data.Entity.EntityState.Added;
				this.context.SaveChanges();
			}
		}

		/// <summary>
		/// Lists the parent by base line from child.
		/// </summary>
		/// <param name="baseLineId">The base line identifier.</param>
		/// <param name="ciId">The ci identifier.</param>
		/// <returns>Return The list of Self History by BaseLine</returns>
		public List<CISelfHistoryInfo> ListParentbyBaseLine(int baseLineId, int ciId)
		{
			// This filters on ChildId, so it returns the rows where the CI is the child, which
			// gives its parents.
			return this.List(x => x.BaseLineId == baseLineId && x.ChildId == ciId);
		}

		/// <summary>
		/// Lists the child by base line from childs.
		/// </summary>
		/// <param name="baseLineId">The base line identifier.</param>
		/// <param name="ciId">The ci identifier.</param>
		/// <returns>Return The list of Self History by BaseLine</returns>
		public List<CISelfHistoryInfo> ListChildbyBaseLine(int baseLineId, int ciId)
		{
			// This filters on ParentId, so it returns the rows for the CI's children.
			return this.List(x => x.BaseLineId == baseLineId && x.ParentId == ciId);
		}

		/// <summary>
		/// Deletes the self history of the specified ci.
		/// </summary>
		/// <param name="ciId">The ci identifier.</param>
		[ExceptionCallHandler(PolicyType.BusinessPolicy)]
		public void DeletebyCI(int ciId)
		{
			// Rows are removed where the CI is either the parent or the child, in every baseline.
			this.context.CISelfHistorys.RemoveRange(this.context.CISelfHistorys.Where(x => x.ChildId == ciId || x.ParentId == ciId));
			this.context.SaveChanges();
		}
	}
}
