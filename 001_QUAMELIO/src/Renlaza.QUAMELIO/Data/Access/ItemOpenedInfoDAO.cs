using System;
using System.Linq;
using System.Linq.Expressions;
using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Exceptions;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Data.Access;
using Renlaza.QUAMELIO.Data.Context;
using Renlaza.QUAMELIO.Entities;

namespace Renlaza.QUAMELIO.Data.Access
{
    /// <summary>
    /// Defines operations of ItemOpenedInfo
    /// </summary>
    public class ItemOpenedInfoDAO : ItemInfoDAO<ItemOpenedInfo>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ItemOpenedInfoDAO"/> class.
        /// </summary>
        public ItemOpenedInfoDAO(QUAMELIOContext context) : base(context) { }

        /// <summary>
        /// Determines how to filter the open items.
        /// </summary>
        /// <param name="filter">The filter.</param>
        [ExceptionCallHandler]
        public override Expression<Func<ItemOpenedInfo, bool>> AditionalClause(Expression<Func<FieldDataInfo, bool>> filter)
        {
            // An item passes when any FieldOpenedData row matching the filter carries its Id.
            // Several matching rows still count once, and no matching row excludes the item. The
            // lambda captures this.context, so it reads from this DAO's context.
            return x => this.context.FieldOpenedData.Where(filter).Select(y => y.ItemId).Contains(x.Id);
        }

        /// <summary>
        /// Determines how to filter the open items by time.
        /// </summary>
        /// <param name="filter">The filter.</param>
        [ExceptionCallHandler]
        public override Expression<Func<ItemOpenedInfo, bool>> TimeClause(Expression<Func<TimeDataInfo, bool>> filter)
        {
            // Same membership test as AditionalClause, but against TimeOpenedDatas rows.
            return x => this.context.TimeOpenedDatas.Where(filter).Select(y => y.ItemId).Contains(x.Id);
        }
    }
}
