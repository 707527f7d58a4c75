namespace Renlaza.ASMS.Data.Access
{
    using Context;
    using Entities;
    using Exceptions;
    using System;
    using System.Collections.Generic;
    using System.Data.Entity;
    using System.Linq;
    using System.Linq.Expressions;

    /// <summary>
    /// Modelo de acceso a datos del modelo
    /// </summary>
    public class ModelDAO : BaseDAO<ModelInfo, BaseContext>
    {
        /// <summary>
        /// Inicializar la instancia
        /// </summary>
        public ModelDAO(BaseContext context) : base(context)
        {
        }
        /// <summary>
        /// Delete model information by id
        /// </summary>
        /// <param name="id">The identifier.</param>
        public void Delete(int id)
        {
            // A copy that is already tracked is reused. Attaching a second instance with the same
            // key would make EF throw. If the id does not exist, SaveChanges throws a concurrency
            // exception.
            ModelInfo entity = context.Models.Local.Where(x => x.Id == id).FirstOrDefault() ?? new ModelInfo() { Id = id };
            context.Entry(entity).State = EntityState.Deleted;
            context.SaveChanges();
        }

        public override List<ModelInfo> List(System.Linq.Expressions.Expression<System.Func<ModelInfo, bool>> filter = null)
        {
            // The ordering is applied after the base query has run, so it is done in memory.
            return base.List(filter).OrderBy(x => x.Name).ToList();
        }

        public List<ModelInfo> ListbyType(RenlazaType type)
        {
            return List(x => x.Type == type);
        }

        [ExceptionCallHandler]
        public ModelInfo GetbyName(RenlazaType type, string name)
        {
            return context.Models.Where(x => x.Type == type && x.Name == name).FirstOrDefault();
        }
        /// <summary>
        /// Listbies the category.
        /// </summary>
        /// <param name="categoryId">The category identifier.</param>
        /// <param name="type">The type of Entity.</param>
        /// <returns></returns>
        public List<ModelInfo> ListbyCategory(int categoryId, RenlazaType type)
        {
            // The CategoryTypes subquery is translated into the same SQL statement. It keeps only
            // the models linked to this category and type.
            return List(x => context.CategoryTypes.Where
                (s => s.CategoryId == categoryId && s.Type == type).Select(s => s.ModelId).Contains(x.Id));
        }

        public ModelInfo GetDefault(int categoryId, RenlazaType type)
        {
            // The default is the first model by name for the category, or null if there is none.
            return ListbyCategory(categoryId, type).FirstOrDefault();
        }
        
        /// <summary>
        /// Wheres the clause.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <returns></returns>
        private Expression<Func<ModelInfo, bool>> WhereClause(string text)
        {
            // Matching ignores case, because both the text and the fields are upper-cased. A null
            // text throws on Trim.
            text = text.Trim().ToUpper();
            return x => x.Name.ToUpper().Contains(text) || x.Description.ToUpper().Contains(text);
        }

        /// <summary>
        /// Searches the specified text.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="filter">The filter.</param>
        /// <returns></returns>
        public List<ModelInfo> Search(string text, Expression<System.Func<ModelInfo, bool>> filter = null)
        {
            if (filter != null)
            {
                return List(WhereClause(text).And(filter));
            }
            else
            {
                return List(WhereClause(text));
            }
        }

        /// <summary>
        /// Searches the specified text.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="type">The type.</param>
        /// <returns></returns>
        public List<ModelInfo> SearchbyType(string text, RenlazaType type)
        {
            return Search(text, x => x.Type == type);
        }
    }
}
