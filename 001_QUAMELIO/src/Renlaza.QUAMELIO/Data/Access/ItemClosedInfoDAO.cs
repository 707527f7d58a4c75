using Renlaza.QUAMELIO.Data.Context;
using Renlaza.QUAMELIO.Entities;
using Renlaza.ASMS.Exceptions;
using System;
using System.Linq;
using System.Linq.Expressions;

namespace Renlaza.QUAMELIO.Data.Access
{
    /// <summary>
    /// Closed-item access: field and time filters are checked against the closed-data tables
    /// instead of the general ones.
    /// </summary>
    public class ItemClosedInfoDAO : ItemInfoDAO<ItemClosedInfo>
    {
        public ItemClosedInfoDAO(QUAMELIOContext context) : base(context)
        {
        }

        /// <summary>
        /// Metodo que filtra el query sobre los campos de cerrado
        /// </summary>
        /// <param name="filter">filtro sobre campos de cerrado</param>
        [ExceptionCallHandler]
        public override Expression<Func<ItemClosedInfo, bool>> AditionalClause(
            Expression<Func<Renlaza.ASMS.Entities.FieldDataInfo, bool>> filter)
        {
            // The filter is not run here; it is built into the item predicate. An item matches
            // only if some closed field row passing the filter carries its Id.
            Expression<Func<ItemClosedInfo, bool>> subQuery =
                x => context.FieldClosedData.Where(filter).Select(y => y.ItemId).Contains(x.Id);

            return subQuery;
        }

        /// <summary>
        /// Metodo que filtra el query sobre los tiempos de cerrado
        /// </summary>
        /// <param name="filter">filtro sobre tiempos de cerrado</param>
        [ExceptionCallHandler]
        public override Expression<Func<ItemClosedInfo, bool>> TimeClause(
            Expression<Func<Renlaza.ASMS.Entities.TimeDataInfo, bool>> filter)
        {
            // Same rule as the field clause, applied to the closed time rows.
            Expression<Func<ItemClosedInfo, bool>> subQuery =
                x => context.TimeClosedDatas.Where(filter).Select(y => y.ItemId).Contains(x.Id);

            return subQuery;
        }
    }
}
