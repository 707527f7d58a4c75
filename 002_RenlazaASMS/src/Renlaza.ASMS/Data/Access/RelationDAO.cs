namespace Renlaza.ASMS.Data.Access
{
    using Entities;
    using System.Collections.Generic;
    using System.Linq;
    using Renlaza.ASMS.Data.Context;
    using Renlaza.Common.Exceptions;

    /// <summary>
    /// Data Access Component for Relation Entities
    /// </summary>
    public class RelationDAO<TEntityType, TContextType> : BaseDAO<TEntityType, TContextType>
        where TEntityType : RelationInfo, new() 
        where TContextType : BaseContext
    {
        /// <summary>
        /// Class Constructor
        /// </summary>
        /// <param name="context">Context to inject</param>
        public RelationDAO(TContextType context) : base(context)
        {
        }

        /// <summary>
        /// Adds a new relation between the specified objects, builds a new
        /// relation object from the specified properties 
        /// </summary>
        /// <param name="parentId">Parent Object Id</param>
        /// <param name="childId">Child Object Id</param>
        /// <param name="relationId">Relation Identifier</param>
        /// <param name="userId">User Identifier</param>
        /// <param name="created">Relation Creation Date</param>
        public void Add(int parentId, int childId, int relationId, int userId, System.DateTime created)
        {
            // The new() constraint on TEntityType is what allows building the relation here from
            // plain values.
            var relation = new TEntityType
            {
                ParentId = parentId,
                ChildId = childId,
                TypeId = relationId,
                UserId = userId,
                Created = created
            };
            this.Add(relation);
        }

        /// <summary>
        /// Deletes a relation between the specifed objects, on the basis on the
        /// specified relation identifier
        /// </summary>
        /// <param name="parentId">Parent Object Id</param>
        /// <param name="childId">Child Object Id</param>
        /// <param name="relationId">Relation Identifier</param>
        public void Delete(int parentId, int childId, int relationId)
        {
            // Only ParentId, ChildId and TypeId are set, so deletion relies on these three values
            // identifying the stored relation.
            var relation = new TEntityType {ParentId = parentId, ChildId = childId, TypeId = relationId};
            this.Delete(relation);
        }

        /// <summary>
        /// Updates an existing relation between the specified objects
        /// </summary>
        /// <param name="parentId">Parent Object Id</param>
        /// <param name="childId">Child Object Id</param>
        /// <param name="relationId">Relation Identifier</param>
        public void Update(int parentId, int childId, int relationId)
        {
            // Only ParentId, ChildId and TypeId are set on the object passed on; UserId and
            // Created keep their default values.
            var relation = new TEntityType {ParentId = parentId, ChildId = childId, TypeId = relationId};
            this.Update(relation);
        }

        /// <summary>
        /// Returns a list of relations of the specified parent
        /// </summary>
        /// <param name="parentId">Parent Id</param>
        public List<TEntityType> ListbyParent(int parentId)
        {
            // Matches the parent end only. Relations where the same id appears as a child are not
            // included.
            return List(x => x.ParentId == parentId);
        }

        /// <summary>
        /// Returns a list of relations of the specified child
        /// </summary>
        /// <param name="childId">Child Id</param>
        public List<TEntityType> ListbyChild(int childId)
        {
            return List(x => x.ChildId == childId);
        }

        /// <summary>
        /// Deletes all relations for a specified parent id.
        /// </summary>
        /// <param name="parentId">Parent Number</param>
        public void DeletebyParent(int parentId)
        {
            try
            {
                // RemoveRange with a query first loads the matching rows and then marks each one
                // deleted. If no row matches, nothing is removed and the save does nothing.
                context.Set<TEntityType>().RemoveRange(
                    context.Set<TEntityType>().Where(x => x.ParentId == parentId));
                context.SaveChanges();
            }
            catch (System.Exception exception)
            {
                // Errors are passed to the exception handler under CategoriesPolicy instead of
                // escaping this method directly.
                ExceptionHandler.HandleException(exception, PolicyType.CategoriesPolicy, true);
            }
        }

        /// <summary>
        /// Deletes all relations for a specified child id.
        /// </summary>
        /// <param name="childId">Child Number</param>
        public void DeletebyChild(int childId)
        {
            try
            {
                // The same pattern as DeletebyParent, but matching only the child end.
                context.Set<TEntityType>().RemoveRange(
                    context.Set<TEntityType>().Where(x => x.ChildId == childId));
                context.SaveChanges();
            }
            catch (System.Exception exception)
            {
                ExceptionHandler.HandleException(exception, PolicyType.CategoriesPolicy, true);
            }
        }

        /// <summary>
        /// Deletes all relations of the specified item and type
        /// </summary>
        /// <param name="itemId">Item identifier</param>
        /// <param name="typeId">Type Identifier</param>
        public void DeletebyType(int itemId, int typeId)
        {
            try
            {
                // Matches the item at either end, but only for this type. For example, itemId 5
                // with typeId 2 removes both 5→x and x→5 relations of type 2, and leaves relations
                // of other types alone.
                context.Set<TEntityType>().RemoveRange(context.Set<TEntityType>()
                    .Where(x => x.TypeId == typeId && (x.ParentId == itemId || x.ChildId == itemId)));
                context.SaveChanges();
            }
            catch (System.Exception exception)
            {
                ExceptionHandler.HandleException(exception, PolicyType.CategoriesPolicy, true);
            }
            
        }
    }
}
