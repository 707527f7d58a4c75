namespace Renlaza.CMDB.Data.Access
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using Renlaza.ASMS.Data.Access;
	using Renlaza.CMDB.Data.Context;
	using Renlaza.CMDB.Entities;
	using Renlaza.ASMS.Exceptions;

	/// <summary>
	/// Represents the class which handles the <see cref="CIAuditInfo"/> class
	/// </summary>
	public class CIAuditDAO : BaseDAO<CIAuditInfo, CMDBContext>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="CIAuditDAO"/> class.
		/// </summary>
		/// <param name="context">The context of the CMDB</param>
		public CIAuditDAO(CMDBContext context)
			: base(context)
		{
		}

		/// <summary>
		/// Adds the specified audit identifier.
		/// </summary>
		/// <param name="auditId">The audit identifier.</param>
		/// <param name="ciId">The ci identifier.</param>
		public void Add(int auditId, int ciId)
		{
			Add(new CIAuditInfo() { AuditId = auditId, CIId = ciId });
		}

		/// <summary>
		/// Deletes the specified audit identifier.
		/// </summary>
		/// <param name="auditId">The audit identifier.</param>
		/// <param name="ciId">The ci identifier.</param>
		public void Delete(int auditId, int ciId)
		{
			Delete(new CIAuditInfo() { AuditId = auditId, CIId = ciId });
		}

		/// <summary>
		/// Deletes the audits of the specified ci.
		/// </summary>
		/// <param name="ciId">The ci identifier.</param>
		[ExceptionCallHandler(Common.Exceptions.PolicyType.BusinessPolicy)]
		public virtual void DeletebyCI(int ciId)
		{
			// Matching rows are only marked for removal here. The delete happens at SaveChanges,
			// and if nothing matches there is nothing to remove.
			context.CIAudits.RemoveRange(context.CIAudits.Where(x => x.CIId == ciId));
			context.SaveChanges();
		}

		/// <summary>
		/// Lists the audits of the specified ci.
		/// </summary>
		/// <param name="ciId">The ci identifier.</param>
		/// <returns>Return the list of CIAuditInfo by CI</returns>
		public List<CIAuditInfo> ListbyCI(int ciId)
		{
			return this.List(x => x.CIId == ciId);
		}

		/// <summary>
		/// Validation If the CI has audit assigned
		/// </summary>
		/// <param name="ciId">The ci identifier.</param>
		/// <param name="now">actual System world date</param>
		/// <returns>Return the number of current audits assigned to the CI</returns>
		public int hasAudit(int ciId, DateTime now)
		{
			// finalDate is one day before now, so an audit still counts as current for a day after
			// it ends. Example: if now is the 10th at 12:00, finalDate is the 9th at 12:00, and an
			// audit ending the 9th at 18:00 still counts.
			var finalDate = now.AddDays(-1);
			// This runs as one query and counts link rows rather than distinct audits. Zero means
			// the CI has no current audit.
			return this.context.CIAudits.Where(x => x.CIId == ciId && this.context.Audits.Where(s => s.InitialDate <= now && s.FinalDate >= finalDate).Select(s => s.Id)
				 .Contains(x.AuditId.Value)).Count();
		}
	}
}
