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
    ///     Entity category field data access class
    /// </summary>
    public class CategoryFieldDAO : BaseDAO<CategoryFieldInfo, QUAMELIOContext>
    {
        /// <summary>
        ///     Constructor
        /// </summary>
        /// <param name="context">DataBase context</param>
        public CategoryFieldDAO(QUAMELIOContext context)
            : base(context)
        {
        }

        /// <summary>
        /// Delete category field
        /// </summary>
        /// <param name="categoryId">Category Id</param>
        /// <param name="fieldId">Field Id</param>
        public void Delete(int categoryId, int fieldId)
        {
            // Only the two key values are set; every other property of the instance passed to
            // Delete keeps its default.
            Delete(new CategoryFieldInfo { CategoryId = categoryId, FieldId = fieldId });
        }


        /// <summary>
        /// Delete Category field by Category
        /// </summary>
        /// <param name="categoryId">Category Id</param>
        [ExceptionCallHandler(PolicyType.GeneralExceptionPolicy)]
        public void DeletebyCategory(int categoryId)
        {
            // The query loads every matching row and marks it for removal; a category without
            // fields removes nothing.
            context.CategoryFields.RemoveRange(context.CategoryFields.Where(x => x.CategoryId == categoryId));
            // Removals stay pending until this call, which also commits other pending changes
            // tracked by this context.
            context.SaveChanges();
        }



        /// <summary>
        /// List all Category fields 
        /// </summary>
        /// <param name="categoryId">Category Id</param>
        /// <returns></returns>
        public List<CategoryFieldInfo> ListbyCategory(int categoryId)
        {
            return List(x => x.CategoryId == categoryId);
        }


    }
}
