namespace Renlaza.QUAMELIO.Data.Access
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Data;
    using System.Data.Entity.Core.Objects;
    using System.Data.Entity.Migrations;
    using System.Data.Entity;
    using System.Linq.Expressions;
    using Renlaza.Common;
    using Renlaza.QUAMELIO.Entities;
    using Renlaza.ASMS;
    using Renlaza.ASMS.Data.Access;
    using Renlaza.ASMS.Entities;
    using Renlaza.QUAMELIO.Data.Context;
 
    /// <summary>
    /// Access DB class for the Item from all QUAMELIO
    /// </summary>
    public class ItemAllInfoDAO : ItemInfoDAO<ItemAllInfo>
    {
        #region Constructor

        /// <summary>
        /// Constructor with context
        /// </summary>
        /// <param name="context">DB context</param>
        public ItemAllInfoDAO(QUAMELIOContext context) : base(context)
        {     
        }
         #endregion

        #region Public override methods

        /// <summary>
        /// General clause for the List method from DAO class with linq to entities
        /// </summary>
        /// <param name="filter">Filter to apply take in the Linq to entities</param>
        /// <returns>Returns a linq to entities general clause to exectute it in the List method from DAO class</returns>
        /// <exception cref="BaseDAOException">Base exception for DAO layer</exception>
        [Renlaza.ASMS.Exceptions.ExceptionCallHandler]
        public override Expression<Func<ItemAllInfo, bool>> AditionalClause(Expression<Func<FieldDataInfo, bool>> filter)
        {
            // The returned expression is translated by Linq to entities into a subquery, so it
            // keeps only items with at least one FieldAllData row that passes the filter. If no
            // row matches, no item is kept.
            return x => context.FieldAllData.Where(filter).Select(y => y.ItemId).Contains(x.Id);
        }
        /// <summary>
        /// General clause for the List method from DAO class with linq to entities
        /// </summary>
        /// <param name="filter">Filter to apply take in the Linq to entities</param>
        /// <returns>Returns a linq to entities general clause to exectute it in the List method from DAO class</returns>
        /// <exception cref="BaseDAOException">Base exception for DAO layer</exception>
        [Renlaza.ASMS.Exceptions.ExceptionCallHandler]
        public override Expression<Func<ItemAllInfo, bool>> TimeClause(Expression<Func<TimeDataInfo, bool>> filter)
        {
            // Works like AditionalClause but over TimeAllDatas. An item with several matching time
            // rows is still kept only once, because the test is Contains on the item Id.
            return (x => context.TimeAllDatas.Where(filter).Select(y => y.ItemId).Contains(x.Id));
        }
        #endregion
    }
}
