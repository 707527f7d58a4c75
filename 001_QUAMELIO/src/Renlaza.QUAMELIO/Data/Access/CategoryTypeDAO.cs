using Renlaza.QUAMELIO.Data.Context;
using Renlaza.ASMS.Data.Access;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Exceptions;
using System.Linq.Expressions;

namespace Renlaza.QUAMELIO.Data.Access
{
    /// <summary>
    /// Clase para acceso a datos de CategoryType
    /// </summary>
    public class CategoryTypeDAO : BaseDAO<CategoryTypeInfo, QUAMELIOContext>
    {
        #region Constructor

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="context">Contexto de base de datos</param>
        public CategoryTypeDAO(QUAMELIOContext context) : base(context)
        {
        }

        #endregion

        #region Métodos

        /// <summary>
        /// Eliminar por categoria
        /// </summary>
        /// <param name="categoryId">Id de la categoria</param>
        /// <param name="type">tipo</param>
        public void Delete(int categoryId, RenlazaType type)
        {
            // Only CategoryId and Type are set on the instance passed to Delete. No existing row
            // is loaded first.
            Delete(new CategoryTypeInfo { CategoryId = categoryId, Type = type });
        }

        /// <summary>
        /// Eliminar por categoria
        /// </summary>
        /// <param name="categoryId">Id de la categoria</param>
        [ExceptionCallHandler]
        public void DeletebyCategory(int categoryId)
        {
            // RemoveRange runs the query and marks every row of the category as deleted. If no
            // rows match, nothing is removed. SaveChanges also commits any other pending changes
            // on this shared context.
            context.CategoryTypes.RemoveRange(context.CategoryTypes.Where(x => x.CategoryId == categoryId));
            context.SaveChanges();
        }

        /// <summary>
        /// Obtiene relación por categoria y tipo
        /// </summary>
        /// <param name="categoryId">Id de la categoria</param>
        /// <param name="type">tipo</param>
        /// <returns>CategoryType</returns>
        public CategoryTypeInfo GetType(int categoryId, RenlazaType type)
        {
            // Returns null when no row matches. With no ordering, the row returned is unspecified
            // if several share category and type.
            return context.CategoryTypes.FirstOrDefault(x => x.CategoryId == categoryId && x.Type == type);
        }

        /// <summary>
        /// Listar por categoria
        /// </summary>
        /// <param name="categoryId">Id de la categoria</param>
        /// <returns>Lista de CategoryType</returns>
        public List<CategoryTypeInfo> ListbyCategory(int categoryId)
        {
            return List(x => x.CategoryId == categoryId);
        }


        public List<CategoryTypeInfo> ListbyService(int serviceId)
        {
            // Matches types whose category id appears among CategoriesOpened rows with this
            // ServiceId. If the service has no such rows, the list is empty.
            return List(x => context.CategoriesOpened.Where(y => y.ServiceId == serviceId).Select(y => y.Id).Contains(x.CategoryId));
        }

        #endregion
    }
}
