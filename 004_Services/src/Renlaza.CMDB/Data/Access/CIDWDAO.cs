namespace Renlaza.CMDB.Data.Access
{
    using Renlaza.CMDB.Data.Context;
    using Renlaza.CMDB.Entities;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Provides the methods to obtain database data for stored configuration item snapshots.
    /// </summary>
    public class CIDWDAO : CIDAO<CIDWInfo>
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="Renlaza.CMDB.Data.Access.CIDWDAO"/> class.
        /// </summary>
        /// <param name="context">CMDB context.</param>
        public CIDWDAO(CMDBContext context) : base(context)
        {
        }

        #endregion

        #region Last

        /// <summary>
        /// Gets the last.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <returns></returns>
        public CIDWInfo GetLast(int id)
        {
            // One Id can have many snapshots; the newest by ModifiedDate wins, and the result is
            // null when there are none.
            return context.CIsDW.Where(x => x.Id == id).OrderByDescending(x => x.ModifiedDate).FirstOrDefault();
        }

        #endregion

        #region ListbyId

        /// <summary>
        /// Returns every snapshot for the Id in no set order; the list is empty when there are
        /// none.
        /// </summary>
        public List<CIDWInfo> ListbyId(int id)
        {
            return context.CIsDW.Where(x => x.Id == id).ToList();
        } 

        #endregion
    }
}
