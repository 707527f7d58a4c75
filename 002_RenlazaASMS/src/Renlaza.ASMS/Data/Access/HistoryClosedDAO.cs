using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Data.Entity;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Data.Context;

namespace Renlaza.ASMS.Data.Access
{
    /// <summary>
    ///Class in charge to interact with data base table IMEVENT for historys 
    /// </summary>
    public class HistoryClosedDAO : BaseDAO<HistoryClosedInfo, BaseContext>
    {
        /// <summary>
        /// Constructor of notheclosedDAO
        /// </summary>
        /// <param name="context">DB context</param>
        public HistoryClosedDAO(BaseContext context) : base(context) { }

        /// <summary>
        /// List 
        /// </summary>
        /// <param name="type">Arandatype</param>
        /// <param name="itemId">Item's Id</param>
        /// <param name="onlyPublic">Default false</param>
        public List<HistoryClosedInfo> List(RenlazaType type, int itemId, bool onlyPublic = false)
        {
            // Only history rows of this item type and this item id are matched; onlyPublic narrows
            // this further.
            Expression<System.Func<HistoryClosedInfo, bool>> filter = x => x.ItemType == type && x.ItemId == itemId;

            if (onlyPublic)
                filter = filter.And(x => x.Visible == true);

            // Newest date first, with Id and then Type breaking ties, so rows with the same date
            // always come back in the same order.
            return List(filter).OrderByDescending(x => x.Date).ThenByDescending(x => x.Id).ThenByDescending(x => x.Type).ToList();
        }
        
        /// <summary>
        /// List 
        /// </summary>
        /// <param name="types">Arandatype</param>
        /// <param name="itemId">Item's Id</param>
        /// <param name="onlyPublic">Default false</param>
        public List<HistoryClosedInfo> List(List<RenlazaType> types, int itemId, bool onlyPublic = false)
        {
            // An empty types list matches nothing, so the result is empty rather than every type.
            Expression<System.Func<HistoryClosedInfo, bool>> filter = x => types.Contains(x.ItemType) && x.ItemId == itemId;

            if (onlyPublic)
                filter = filter.And(x => x.Visible == true);

            return List(filter).OrderByDescending(x => x.Date).ThenByDescending(x => x.Id).ThenByDescending(x => x.Type).ToList();
        }
    }
}
