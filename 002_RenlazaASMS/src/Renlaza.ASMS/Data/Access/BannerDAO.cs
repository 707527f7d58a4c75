using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace Renlaza.ASMS.Data.Access
{
    /// <summary>
    /// Class BannerDAO
    /// The Class BannerDAO
    /// </summary>
    public class BannerDAO : BaseDAO<BannerInfo, ASMSContext>
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="BannerDAO" /> class.
        /// </summary>
        /// <param name="context">Object Context</param>
        public BannerDAO(ASMSContext context) : base(context)
        {
        }
        #endregion

        #region Methods
        /// <summary>Deletes the specified identifier.</summary>
        /// <param name="id">The identifier.</param>
        public void Delete(int id)
        {
            // Only Id is set on the stub passed to the base Delete.
            Delete(new BannerInfo()
            {
                Id = id
            });
        }

        #region List
        /// <summary>
        /// Returns a List with all the Banner's records
        /// </summary>
        /// <param name="filter">Lambda Expression</param>
        /// <returns>List</returns>
        public override List<BannerInfo> List(Expression<System.Func<BannerInfo, bool>> filter = null)
        {
            // Sorting runs on the list the base returns, so every caller here gets banners ordered
            // by Name.
            return base.List(filter).OrderBy(x => x.Name).ToList();
        }
        #endregion

        public List<BannerInfo> ListbyProject(int projectId)
        {
            return List(GeneralClause(projectId));
        }
        #endregion

        #region Search
        /// <summary>Searches the specified filter.</summary>
        /// <param name="filter">The filter.</param>
        /// <returns>List&lt;BannerInfo&gt;.</returns>
        public List<BannerInfo> Search(string filter)
        {
            return List(WhereClause(filter));
        }

        /// <summary>Searches the by project.</summary>
        /// <param name="filter">The filter.</param>
        /// <param name="projectId">The project identifier.</param>
        /// <returns>List&lt;BannerInfo&gt;.</returns>
        public List<BannerInfo> SearchbyProject(string filter, int projectId)
        {
            return List(GeneralClause(projectId).And(WhereClause(filter)));
        }

        public Expression<Func<BannerInfo, bool>> GeneralClause(int? projectId = null)
        {
            // Starts from an always-true clause so further conditions can be joined with And; a
            // null projectId leaves every project included.
            Expression<Func<BannerInfo, bool>> result = x => true;

            if (projectId != null)
            {
                result = result.And(x => x.ProjectId == projectId.Value);
            }

            return result;
        }

        /// <summary>Whered the specified text.</summary>
        /// <param name="text">The text.</param>
        /// <returns>Expression&lt;Func&lt;BannerInfo, System.Boolean&gt;&gt;.</returns>
        private Expression<Func<BannerInfo, bool>> WhereClause(string text)
        {
            // A null filter throws here. Both sides are upper-cased, so the match ignores case:
            // "ban" finds "Banner".
            text = text.Trim().ToUpper();

            return x => x.Name.ToUpper().Contains(text) || 
            x.Description.ToUpper().Contains(text);
        }

        public List<BannerInfo> ListOthersOfProject(int projectId, int itemId)
        {
            // Excludes itemId itself and keeps only banners whose Active is 1.
            return List(x => x.Id != itemId && x.ProjectId == projectId && x.Active == 1);
        }
        #endregion
    }
}
