/*
 * Reads closed-approval records for one item, filtered either by a single item type or by any type
 * in a list. Both overloads run the query at once and return a list.
 */
using System.Collections.Generic;
using System.Linq;
using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Exceptions;


namespace Renlaza.ASMS.Data.Access
{
    public class ApprovalClosedDataDAO:BaseDAO<ApprovalClosedDataInfo,BaseContext>
    {
        public ApprovalClosedDataDAO(BaseContext context):base(context)
        {
            
        }

        [ExceptionCallHandler]
        public List<ApprovalClosedDataInfo> ListbyItem(int itemId, RenlazaType type) 
        {
            return context.ApprovalClosedDatas.Where(x => x.ItemId == itemId && x.ItemType == type).ToList();
        }
        /// <summary>
        /// An empty types list matches no rows, so the result is empty.
        /// </summary>
        public List<ApprovalClosedDataInfo> ListbyItem(int itemId, List<RenlazaType> types)
        {
            return context.ApprovalClosedDatas.Where(x => x.ItemId == itemId && types.Contains(x.ItemType)).ToList();
        }
    }
}
