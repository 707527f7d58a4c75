namespace Renlaza.CMDB.Data.Access
{
	using System.Collections.Generic;
	using System.Linq;
	using Renlaza.ASMS.Data.Access;
	using Renlaza.ASMS.Exceptions;
	using Renlaza.CMDB.Data.Context;
	using Renlaza.CMDB.Entities;
	using Common.Exceptions;

	/// <summary>
	/// Represents the class which handles the <see cref="UserCIHistoryInfo"/> class
	/// </summary>
	public class UserCIHistoryDAO : BaseDAO<UserCIHistoryInfo, CMDBContext>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="UserCIHistoryDAO"/> class.
		/// </summary>
		/// <param name="context">The context of the CMDB</param>
		public UserCIHistoryDAO(CMDBContext context)
			: base(context)
		{
		}

		/// <summary>
		/// Deletes the specified UserCiHistory
		/// </summary>
		/// <param name="id">The base line identifier.</param>
		public void Delete(int id)
		{
			// The id is set as BaseLineId, and no other field is set on the entity passed on.
			Delete(new UserCIHistoryInfo() { BaseLineId = id });
		}

		/// <summary>
		/// Lists the specified base line identifier.
		/// </summary>
		/// <param name="baseLineId">The base line identifier.</param>
		/// <param name="ciId">The ci identifier.</param>
		/// <returns>Return a List of UserCIHistory by baseline</returns>
		public List<UserCIHistoryInfo> ListbyBaseLine(int baseLineId, int ciId)
		{
			return List(x => x.BaseLineId == baseLineId && x.CiId == ciId);
		}

		/// <summary>
		/// Deletes the by ci.
		/// </summary>
		/// <param name="ciId">The ci identifier.</param>
		[ExceptionCallHandler(PolicyType.BusinessPolicy)]
		public void DeletebyCI(int ciId)
		{
			// This removes the CI's history in every baseline. The rows are deleted only when
			// SaveChanges runs.
			this.context.UserCIHistorys.RemoveRange(this.context.UserCIHistorys.Where(x => x.CiId == ciId));
			this.context.SaveChanges();
		}
	}
}
