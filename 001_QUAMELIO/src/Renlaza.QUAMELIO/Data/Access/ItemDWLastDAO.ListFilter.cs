#region

using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using Renlaza.QUAMELIO.Entities;
using Renlaza.ASMS.Exceptions;
using Renlaza.Common.Exceptions;
using Renlaza.ASMS.Entities;

#endregion

namespace Renlaza.QUAMELIO.Data.Access
{
    /// <summary>
    /// Data access component that manages the items saved in dwLast
    /// </summary>
    public partial class ItemDWLastDAO : ItemDAO<ItemDWLastInfo>
    {
        /// <summary>
        /// Gets a list of records via filter
        /// </summary>
        /// <param name="filter">Expression to apply</param>
        /// <returns>A list of records</returns>
        [ExceptionCallHandler(PolicyType.Default)]
        public override List<ItemDWLastInfo> List(Expression<Func<ItemDWLastInfo, bool>> filter = null)
        {
            // Where needs a predicate, so a null filter becomes one that keeps every row.
            if (filter == null)
            {
                filter = x => true;
            }

            // Sorting runs in memory after List(query) has loaded the rows. Enumerable.OrderBy is
            // stable, so equal OpenedDate values keep the loaded order.
            return List(context.ItemDWLasts.Where(filter)).OrderBy(x => x.OpenedDate).ToList();
        }
    }
}
