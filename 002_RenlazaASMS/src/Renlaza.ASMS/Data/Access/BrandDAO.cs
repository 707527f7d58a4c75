using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace Renlaza.ASMS.Data.Access
{
    /// <summary>
    /// Class BrandDAO.
    /// </summary>
    public class BrandDAO:BaseDAO<BrandInfo, ASMSContext>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BrandDAO"/> class.
        /// </summary>
        /// <param name="context">The context.</param>
        public BrandDAO(ASMSContext context) : base(context)
        {
        }
        /// <summary>
        /// Deletes the specified identifier.
        /// </summary>
        /// <param name="id">The identifier.</param>
        public void Delete(int id)
        {
            // The stub carries only the Id, so the row is never loaded before it is removed. Every
            // other field on the stub is left at its default.
            Delete(
                new BrandInfo
                {
                    Id = id
                });
        }

        /// <summary>
        /// Lists the specified filter.
        /// </summary>
        /// <param name="filter">The filter.</param>
        /// <returns></returns>
        public override List<BrandInfo> List(Expression<Func<BrandInfo, bool>> filter = null)
        {
            // base.List has already returned a list, so the sort runs in memory after the filter
            // is applied. It uses the default culture-aware string comparer on Name.
            return base.List(filter)
                .OrderBy(x => x.Name)
                .ToList();
        }

        /// <summary>
        /// Search
        /// </summary>
        /// <param name="filter">the filter</param>
        /// <returns></returns>
        public List<BrandInfo> Search(string filter)
        {
            // This goes through the override above, so search results are also sorted by Name.
            return List(WhereClause(filter));
        }

        /// <summary>
        /// Wheres the clause.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <returns></returns>
        private Expression<Func<BrandInfo, bool>> WhereClause(string text)
        {
            // A null text throws here. The term is trimmed and upper-cased once, and the lambda
            // captures that single value.
            text = text.Trim().ToUpper();

            // A match in either Name or Description is enough. Upper-casing both sides makes the
            // match ignore case, so "abc" finds "ABC".
            return (x => x.Name.ToUpper().Contains(text) || x.Description.ToUpper().Contains(text));
        }

    }
}
