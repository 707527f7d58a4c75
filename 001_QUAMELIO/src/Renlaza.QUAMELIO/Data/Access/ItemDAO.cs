namespace Renlaza.QUAMELIO.Data.Access
{
    #region Using Directives

    using Renlaza.QUAMELIO.Data.Context;
    using Renlaza.QUAMELIO.Entities;
    using Renlaza.ASMS.Entities;
    using System;
    using System.Data.Entity;
    using System.Linq;
    using System.Linq.Expressions;
    using Renlaza.ASMS.Data.Access;
    using Renlaza.CMDB.Entities;

    #endregion

    /// <summary>
    /// Data access for Item
    /// </summary>
    /// <typeparam name="TEntityType">The type of the entity type.</typeparam>
    public abstract partial class ItemDAO<TEntityType> : BaseDAO<TEntityType, QUAMELIOContext> where TEntityType : ItemInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ItemDAO{TEntityType}"/> class.
        /// </summary>
        /// <param name="context">The context.</param>
        public ItemDAO(QUAMELIOContext context)
            : base(context)
        { }

        #region Clauses

        /// <summary>
        /// It generates the where clause according to the text that is send
        /// </summary>
        /// <param name="text">The text.</param>
        /// <returns>WHERE CLAUSE.</returns>
        protected Expression<Func<TEntityType, bool>> WhereClause(string text)
        {
            Expression<Func<TEntityType, bool>> clause = x => true;

            if (!string.IsNullOrWhiteSpace(text))
            {
                text = text.Trim().ToUpper();
                clause = clause.And(x => x.Subject.ToUpper().Contains(text) || x.DescriptionNoHtml.ToUpper().Contains(text) || x.IdbyProject.ToUpper().Contains(text));
            }
            return clause;
        }

        /// <summary>
        /// Gets the expression for the clausule of users.
        /// </summary>
        /// <param name="filter">The filter.</param>
        /// <returns>The clausule for the expression for the item users.</returns>
        private Expression<Func<TEntityType, bool>> UserClause(Expression<Func<UserInfo, bool>> filter)
        {
            return x => context.Users.Where(filter).Select(y => y.Id).Contains(x.CustomerId.Value);
        }

        /// <summary>
        /// Gets the expression for the clausule of companies.
        /// </summary>
        /// <param name="filter">The filter.</param>
        /// <returns>The clausule for the expression for the item companies.</returns>
        private Expression<Func<TEntityType, bool>> CompanyClause(Expression<Func<CompanyInfo, bool>> filter)
        {
            return x => context.Companies.Where(filter).Select(y => y.Id).Contains(x.CompanyId.Value);
        }

        /// <summary>
        /// Gets the expression for the clausule of Cis.
        /// </summary>
        /// <param name="filter">The filter.</param>
        /// <returns>The clausule for the expression for the item Cis.</returns>
        private Expression<Func<TEntityType, bool>> CiClause(Expression<Func<CIInfo, bool>> filter)
        {
            return x => context.CIOpeneds.Where(filter).Select(y => y.Id).Contains(x.CiId.Value);
        }

        public virtual Expression<Func<TEntityType, bool>> AditionalClause(Expression<Func<FieldDataInfo, bool>> filter)
        {
            return x => context.FieldAllData.Where(filter).Select(y => y.ItemId).Contains(x.Id);
        }

        public virtual Expression<Func<TEntityType, bool>> TimeClause(Expression<Func<TimeDataInfo, bool>> filter)
        {
            return x => context.TimeAllDatas.Where(filter).Select(y => y.ItemId).Contains(x.Id);
        }
        #endregion
    }
}
