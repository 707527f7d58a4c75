namespace Renlaza.CMDB.Data.Access
{
    #region Using
    using Renlaza.ASMS.Data.Access;
    using Renlaza.ASMS.Data.Context;
    using Renlaza.ASMS.Entities;
    using Renlaza.CMDB.Data.Context;
    using Renlaza.CMDB.Entities;
    using System.Collections.Generic;
    using System.Linq;
    using System.Linq.Expressions;
    #endregion

    /// <summary>
    /// Data access for CI Opened 
    /// </summary>
    public partial class CIOpenedDAO : CIDAO<CIOpenedInfo>
    {
        /// <summary>
        /// List of CIs of the selected node (where it CI is parent)
        /// </summary>
        /// <param name="ciId">Selected CI Id</param>
        /// <param name="relationTypeId">Related Id</param>
        /// <returns>List of CIs</returns>
        public List<CIOpenedInfo> ListbyParentRules(int ciId, int relationTypeId)
        {
            // Returns the children of ciId for one relation type. Contains is translated into a
            // subquery, so duplicate relation rows do not duplicate CIs. Going through List also
            // sorts the result by Name.
            return this.List(x => this.context.CISelfOpeneds
                                              .Where(y => y.ParentId == ciId && y.TypeId == relationTypeId)
                                              .Select(y => y.ChildId).Contains(x.Id));
        }

        /// <summary>
        /// List of CIs of the selected node (where it CI is child)
        /// </summary>
        /// <param name="ciId">Selected CI Id</param>
        /// <param name="relationTypeId">Related Id</param>
        /// <returns>List of CIs</returns>
        public List<CIOpenedInfo> ListbyChildRules(int ciId, int relationTypeId)
        {
            // Reverse direction of ListbyParentRules: returns the CIs that are parents of ciId
            // under the given relation type.
            return this.List(x => this.context.CISelfOpeneds
                                                          .Where(y => y.ChildId == ciId && y.TypeId == relationTypeId)
                                                          .Select(y => y.ParentId).Contains(x.Id));
        }

        /// <summary>
        /// List of CIs by Article Detail
        /// </summary>
        /// <param name="articleId">Selected Id</param>
        /// <param name="relationTypeId">Related Id</param>
        /// <returns>List of CIs</returns>
        public List<CIOpenedInfo> ListbyArticleRules(int articleId, int relationTypeId)
        {
            // In ArticleCIOpeneds the article sits on the ChildId side and the CI on the ParentId
            // side. SearchnoArticle relies on the same orientation.
            return this.List(x => this.context.ArticleCIOpeneds.Where(f => f.ChildId == articleId && f.TypeId == relationTypeId)
                                      .Select(f => f.ParentId).Contains(x.Id));
        }

        #region BS0191422 - [Client, Client4, Master] CMDB: querying of services by an item. Incorrectly CIs are displayed in Opened tree.

        /// <summary>
        /// List of CIs by item detail
        /// </summary>
        /// <param name="itemId">Selected Id</param>
        /// <param name="relationTypeId">Related Id</param>
        /// <returns>List of CIs</returns>
        public List<CIOpenedInfo> ListbyItemRules(int itemId, int relationTypeId)
        {
            // In CIItemOpeneds the item is ParentId and the CI is ChildId, which is the opposite
            // orientation from the article table. SearchnoItem excludes the same set.
            return this.List(x => this.context.CIItemOpeneds.Where(f => f.ParentId == itemId && f.TypeId == relationTypeId)
                                      .Select(f => f.ChildId).Contains(x.Id));
        }

        /// <summary>
        /// List of CIs by Base Line
        /// </summary>
        /// <param name="baseLineId">Selected Id</param>
        /// <param name="relationTypeId">Related Id</param>
        /// <returns>List of CIs</returns>
        public List<CIOpenedInfo> ListbyBaseLine(int baseLineId, int relationTypeId)
        {
            // Only ChildId is taken from the baseline rows, so CIs that appear only as parents in
            // that baseline are not returned. Candidates come from the current CIOpeneds, so a
            // baseline child with no opened row is not listed either.
            return this.List(x => this.context.CISelfHistorys.Where(f => f.BaseLineId == baseLineId && f.TypeId == relationTypeId)
                                      .Select(f => f.ChildId).Contains(x.Id));
        }

        #endregion BS0191422 - [Client, Client4, Master] CMDB: querying of services by an item. Incorrectly CIs are displayed in Opened tree.
    }
}
