/*
 * Looks up a single ItemOpened by id and returns a partially filled ItemOpened that carries only
 * the display data of a joined row: the responsible user's name, or the status name and background
 * colour. Both methods filter and inner-join inside the query on the shared context, then call
 * ToList so the query runs before the result objects are built in memory.
 */
using Renlaza.QUAMELIO.Data.Context;
using Renlaza.QUAMELIO.Entities;
using Renlaza.ASMS.Entities;
using System;
using System.Linq;
using System.Linq.Dynamic;

namespace Renlaza.QUAMELIO.Data.Access
{
    /// <summary>
    /// Data Access Object class for ItemOpened.
    /// </summary>
    public partial class ItemOpenedDAO : ItemDAO<ItemOpened>
    {
        /// <summary>
        /// Gets the responsible for an ItemOpened id
        /// </summary>
        /// <param name="id">The id to search</param>
        /// <returns>The responsible</returns>
        public virtual ItemOpened GetResponsible(int id)
        {
            // Because this is an inner join, an item whose ResponsibleId matches no user returns
            // null, the same as an unknown id. All other ItemOpened fields keep their defaults.
            return context.ItemsOpened.Where(x => x.Id.Equals(id))
                .Join(context.Users,
                    item => item.ResponsibleId,
                    responsible => responsible.Id,
                    (item, responsible) => new
                    {
                        Id = item.Id,
                        ResponsibleId = item.ResponsibleId,
                        ResponsibleName = responsible.Name,
                    })                
                .ToList()
                .Select(z => new ItemOpened()
                {
                    Id = z.Id,
                    ResponsibleId = z.ResponsibleId,
                    ResponsibleName = z.ResponsibleName,
                }).FirstOrDefault();
        }

        /// <summary>
        /// Gets the state for an ItemOpened id
        /// </summary>
        /// <param name="id">The id to search</param>
        /// <returns>The state</returns>
        public virtual ItemOpened GetState(int id)
        {
            // For example, id 5 with StateId 3 returns Id 5, StateId 3, plus status 3's name and
            // colour. If status 3 is missing, the result is null.
            return context.ItemsOpened.Where(x => x.Id.Equals(id))
                .Join(context.Status,
                    item => item.StateId,
                    state => state.Id,
                    (item, state) => new
                    {
                        Id = item.Id,
                        StateId = item.StateId,
                        BackgroundColorRgb = state.BackgroundColorRgb,
                        StateName = state.Name,
                    })
                .ToList()
                .Select(z => new ItemOpened()
                {
                    BackgroundColorRgb = z.BackgroundColorRgb,
                    Id = z.Id,
                    StateId = z.StateId,
                    StateName = z.StateName,
                }).FirstOrDefault();
        }
    }
}
