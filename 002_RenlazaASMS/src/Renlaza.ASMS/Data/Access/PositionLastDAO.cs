/*
 * Data access for the last known position of an item, which its queries find by item type and item
 * id.
 */
using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Entities;
using Renlaza.Common.Exceptions;
using System.Linq;

namespace Renlaza.ASMS.Data.Access
{
    public class PositionLastDAO : BaseDAO<PositionLastInfo, BaseContext>
    {

        public PositionLastDAO(BaseContext context)
               : base(context)
        { }


        public void Delete(int id)
        {
            Delete(new PositionLastInfo()
            {
                Id = id
            });
        }

        public void Delete(RenlazaType type, int itemId)
        {
            // Marks every matching row as deleted, but nothing is saved here.
            context.PositionLasts.RemoveRange(context.PositionLasts.Where((x) => x.ItemType == type && x.ItemId == itemId));
        }

        public PositionLastInfo Get(RenlazaType type, int itemId)
        {
            // Returns null when nothing matches. If several rows match, the query sets no order,
            // so which one comes back is not fixed.
            return context.PositionLasts.Where((x) => x.ItemType == type && x.ItemId == itemId).FirstOrDefault();
        }



    }
}
