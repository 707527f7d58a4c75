/*
 * Looks up one ItemDWLast row by id and returns it joined with either its responsible user or its
 * state, as an ItemOpened holding only the joined fields. Both methods filter and join in the
 * query, materialize with ToList, then map in memory.
 */
using Renlaza.QUAMELIO.Data.Context;
using Renlaza.QUAMELIO.Entities;
using Renlaza.ASMS.Entities;
using System.Linq;

namespace Renlaza.QUAMELIO.Data.Access
{
    public partial class ItemDWLastDAO : ItemDAO<ItemDWLastInfo>
    {
        public ItemDWLastDAO(QUAMELIOContext context) : base(context) {}

        public virtual ItemInfo GetResponsible(int id)
        {
            // The inner join means an item whose ResponsibleId matches no user gives null, just
            // like a missing id. ToList ends the query before ItemOpened is built, and fields
            // other than Id, ResponsibleId and ResponsibleName keep their defaults.
            return context.ItemDWLasts
                   .Where(x => x.Id.Equals(id))
                   .Join(context.Users,
                        item => item.ResponsibleId,
                        responsible => responsible.Id,
                        (item, responsible) => new
                        {
                            item.Id,
                            item.ResponsibleId,
                            responsible.Name
                        })
                   .ToList()
                   .Select(z => new ItemOpened()
                   {
                       Id = z.Id,
                       ResponsibleId = z.ResponsibleId,
                       ResponsibleName = z.Name
                   })
                   .FirstOrDefault();
        }

        public virtual ItemInfo GetState(int id)
        {
            // Same pattern joined to Status. BackgroundColorRgb is copied too, and an unmatched
            // StateId returns null.
            return context.ItemDWLasts
                   .Where(x => x.Id.Equals(id))
                   .Join(context.Status,
                        item => item.StateId,
                        state => state.Id,
                        (item, state) => new
                        {
                            item.Id,
                            item.StateId,
                            item.BackgroundColorRgb,
                            state.Name
                        })
                   .ToList()
                   .Select(z => new ItemOpened()
                   {
                       BackgroundColorRgb = z.BackgroundColorRgb,
                       Id = z.Id,
                       StateId = z.StateId,
                       StateName = z.Name
                   })
                   .FirstOrDefault();
        }
    }
}
