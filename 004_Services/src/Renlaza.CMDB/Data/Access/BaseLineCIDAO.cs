namespace Renlaza.CMDB.Data.Access
{
    using Renlaza.ASMS.Data.Access;
    using Renlaza.ASMS.Exceptions;
    using Renlaza.CMDB.Data.Context;
    using Renlaza.CMDB.Entities;
    using Common.Exceptions;
    using System;
    using System.Linq;

    /// <summary>
    /// Provides the methods to obtain database data for the relation between CIs and baselines.
    /// </summary>
    public class BaseLineCIDAO : BaseDAO<BaseLineCIInfo, CMDBContext>
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="Renlaza.CMDB.Data.Access.BaseLineCIDAO"/> class.
        /// </summary>
        /// <param name="context">Context of the database to connect.</param>
        public BaseLineCIDAO(CMDBContext context) : base(context)
        {
        }

        #endregion

        #region Add

        /// <summary>
        /// Add a relation between an CI element and a BaseLine element.
        /// </summary>
        /// <param name="ciId">Represents the CI identifier.</param>
        /// <param name="baseLineId">Represents the BaseLine identifier.</param>
        public void Add(int ciId, int baseLineId)
        {
            // Only the two identifiers are set, so any other column on the relation keeps its
            // default.
            this.Add(new BaseLineCIInfo()
            {
                CIId = ciId,
                BaseLineId = baseLineId,
            });
        }

        #endregion Add

        #region Exist

        /// <summary>
        /// Check if an a relation between CI element and BaseLine element exists.
        /// </summary>
        /// <param name="ciId">Represents the CI identifier.</param>
        /// <param name="baseLineId">Represents the BaseLine identifier.</param>
        /// <returns>Represents a boolean value.</returns>
        [ExceptionCallHandler(PolicyType.ExceptionTransactional)]
        public virtual bool Exist(int ciId, int baseLineId)
        {
            // Any matching row gives true, so a pair stored twice still counts as existing; no
            // match gives false.
            return context.BaseLineCIs.Where(x => x.CIId == ciId && x.BaseLineId == baseLineId).Count() > 0;
        }

        #endregion Exist

        #region Delete

        /// <summary>
        /// Delete an  BaseLineCIInfo.
        /// </summary>
        /// <param name="ciId">Represents the CI identifier.</param>
        /// <param name="baseLineId">Represents the BaseLine identifier.</param>
        public void Delete(int ciId, int baseLineId)
        {
            // A new instance holding only the two identifiers is passed, so the row to remove is
            // picked out by that pair alone and is not read first.
            this.Delete(new BaseLineCIInfo()
            {
                CIId = ciId,
                BaseLineId = baseLineId,
            });
        }

        /// <summary>
        /// Delete an  BaseLineCIInfo.
        /// </summary>
        /// <param name="ciId">Represents the CI identifier.</param>
        [ExceptionCallHandler(PolicyType.ExceptionTransactional)]
        public virtual void DeletebyCI(int ciId)
        {
            // This removes the CI's relations in every baseline, not one; a CI with no relations
            // removes nothing.
            context.BaseLineCIs.RemoveRange(
                context.BaseLineCIs
                .Where(x => x.CIId == ciId));

            // The removals are only tracked until this call writes them, and it runs even when
            // nothing matched.
            context.SaveChanges();
        }

        #endregion Delete
    }
}
