/*
 * Data access for position history rows. Its only addition deletes by key, passing an entity that
 * carries just the Id to the inherited Delete.
 */
using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Entities;

namespace Renlaza.ASMS.Data.Access
{
    public class PositionHistDAO : BaseDAO<PositionHistInfo, BaseContext>
    {

        public PositionHistDAO(BaseContext context)
               : base(context)
        { }

        public void Delete(int id)
        {
            Delete(new PositionHistInfo() { Id = id });
        }
    }
}
