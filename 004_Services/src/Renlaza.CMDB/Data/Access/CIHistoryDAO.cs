namespace Renlaza.CMDB.Data.Access
{
    using Renlaza.ASMS.Data.Access;
    using Renlaza.ASMS.Exceptions;
    using Renlaza.CMDB.Data.Context;
    using Renlaza.CMDB.Entities;
    using Common.Exceptions;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Provides the methods to obtain database data for configuration item history.
    /// </summary>
    public class CIHistoryDAO : BaseDAO<CIHistoryInfo, CMDBContext>
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="Renlaza.CMDB.Data.Access.CIHistoryDAO"/> class.
        /// </summary>
        /// <param name="context">CMDB context.</param>
        public CIHistoryDAO(CMDBContext context) : base(context)
        {
        }

        #endregion Constructors

       

        #region ListbyBaselineId

        /// <summary>
        /// Get the list of CIs from a specific Baseline
        /// </summary>
        /// <param name="baseLineId">Represents the identifier of the Baseline to consult the list of CIs</param>
        /// <returns>returns a list of CIs</returns>
        [ExceptionCallHandler(PolicyType.ExceptionTransactional)]
        public List<CIHistoryInfo> ListbyBaseLine(int baseLineId)
        {

            // The list is empty, never null, when the baseline has no history rows.
            return context.CIHistorys.Where(x => x.BaseLineId == baseLineId).ToList();

        }
        #endregion ListbyBaselineId

        #region GetbyBaseline


        /// <summary>
        /// Get a specific CI from the History table
        /// </summary>
        /// <param name="baseLineId">Baseline identifier</param>
        /// <param name="ciId">CI identifier</param>
        /// <returns>returns information from a specific CI</returns>
        [ExceptionCallHandler(PolicyType.ExceptionTransactional)]
        public CIHistoryInfo Get(int baseLineId, int ciId)
        {
            // Id holds the CI identifier here. The result is null when the pair is absent, and
            // with no ordering it is undefined which of several matches comes back.
            return context.CIHistorys.Where(x => x.BaseLineId == baseLineId && x.Id == ciId).FirstOrDefault();
        }

        #endregion GetbyBaseline

        #region DeletebyCI


        /// <summary>
        /// This clears the CI's history across every baseline and commits in the same call.
        /// </summary>
        [ExceptionCallHandler(PolicyType.ExceptionTransactional)]
        public void DeletebyCI(int ciId)
        {
            // Id is matched against the CI identifier, as in Get.
            context.CIHistorys.RemoveRange(
            context.CIHistorys
            .Where(x => x.Id == ciId));

            context.SaveChanges();
        }

        #endregion DeletebyCI

    }
}
