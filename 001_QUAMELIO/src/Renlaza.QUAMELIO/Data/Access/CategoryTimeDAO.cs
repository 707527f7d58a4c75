using Renlaza.QUAMELIO.Data.Context;
using Renlaza.ASMS.Data.Access;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Exceptions;
using Renlaza.Common.Exceptions;
using System.Collections.Generic;
using System.Linq;

namespace Renlaza.QUAMELIO.Data.Access
{
    /// <summary>
    ///     Entity category time data access class
    /// </summary>
    public class CategoryTimeDAO : BaseDAO<CategoryTimeInfo, QUAMELIOContext>
    {
        /// <summary>
        ///     Constructor
        /// </summary>
        /// <param name="context">DataBase context</param>
        public CategoryTimeDAO(QUAMELIOContext context)
            : base(context)
        {
        }

        /// <summary>
        /// Delete category time
        /// </summary>
        /// <param name="categoryId">Category Id</param>
        /// <param name="timeId">Time Id</param>
        public void Delete(int categoryId, int timeId)
        {
            // Only the two key values are set; every other property of the instance passed to
            // Delete keeps its default.
            Delete(new CategoryTimeInfo { CategoryId = categoryId, TimeId = timeId });
        }


        /// <summary>
        /// Delete Category time by Category
        /// </summary>
        /// <param name="categoryId">Category Id</param>
        [ExceptionCallHandler(PolicyType.GeneralExceptionPolicy)]
        public void DeletebyCategory(int categoryId)
        {
            // The query loads every matching row and marks it for removal; a category without
            // times removes nothing.
            context.CategoryTimes.RemoveRange(context.CategoryTimes.Where(x => x.CategoryId == categoryId));
            // Removals stay pending until this call, which also commits other pending changes
            // tracked by this context.
            context.SaveChanges();
        }


        /// <summary>
        /// List all Category times 
        /// </summary>
        /// <param name="categoryId">Category Id</param>
        /// <returns></returns>
        public List<CategoryTimeInfo> ListbyCategory(int categoryId)
        {
            return List(x => x.CategoryId == categoryId);
        }


    }
}
