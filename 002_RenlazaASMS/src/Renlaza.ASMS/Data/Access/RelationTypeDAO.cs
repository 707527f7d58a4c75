namespace Renlaza.ASMS.Data.Access
{
    using Entities;
    using System.Collections.Generic;
    using System.Linq;
    using Data.Context;
    using Exceptions;
    using Renlaza.Common.Exceptions;

    /// <summary>
    /// Data Access Component for Relation Types
    /// </summary>
    public class RelationTypeDAO 
        : BaseDAO<RelationTypeInfo, BaseContext>
    {
        #region Constructor
        /// <summary>
        /// Class Constructor
        /// </summary>
        /// <param name="context">Context to inject</param>
        public RelationTypeDAO(BaseContext context) : base(context)
        {
        }
        #endregion

        /// <summary>
        /// Deletes the specified object by it's id
        /// </summary>
        /// <param name="id">Object ID</param>
        public void Delete(int id)
        {
            // A stub with only Id set is passed on, so deletion relies on Id identifying the row.
            Delete(new RelationTypeInfo { Id = id });
        }

        /// <summary>
        /// Updates the specified object
        /// </summary>
        /// <param name="item">Object Instance</param>
        [ExceptionCallHandler(PolicyType.CategoriesPolicy)]
        public override void Update(RelationTypeInfo item)
        {
            // The state must be set first. This attaches the item if it is not tracked and flags
            // every property as changed. In EF6 it throws if another instance with the same key is
            // already tracked.
            context.Entry(item).State = System.Data.Entity.EntityState.Modified;
            // Clearing these flags keeps IsBuiltin, SourceType and TargetType out of the UPDATE,
            // so the stored values stay whatever the item holds.
            context.Entry(item).Property(x => x.IsBuiltin).IsModified = false;
            context.Entry(item).Property(x => x.SourceType).IsModified = false;
            context.Entry(item).Property(x => x.TargetType).IsModified = false;

            context.SaveChanges();
        }

        /// <summary>
        /// Returns a list of relation types which meet the specified paremeters
        /// </summary>
        /// <param name="sourceType">Source Type</param>
        /// <param name="targetType">Target Type</param>
        /// <returns>List of objects of type <see cref="RelationTypeInfo"/></returns>
        public List<RelationTypeInfo> List(RenlazaType sourceType, RenlazaType targetType)
        {
            // Direction matters: (A, B) does not return types stored as (B, A). Use List2 when
            // either direction is wanted.
            return List(x => x.SourceType == sourceType && x.TargetType == targetType);
        }

        /// <summary>
        /// Returns a list of relation types which meet the specified paremeters
        /// in either direction
        /// </summary>
        /// <param name="sourceType">Source Type</param>
        /// <param name="targetType">Target Type</param>
        /// <returns>List of objects of type <see cref="RelationTypeInfo"/></returns>
        public List<RelationTypeInfo> List2(RenlazaType sourceType, RenlazaType targetType)
        {
            // When sourceType equals targetType, both halves match the same rows, and each row is
            // returned once.
            return List(x => 
                (x.SourceType == sourceType && x.TargetType == targetType) ||
                (x.SourceType == targetType && x.TargetType == sourceType));
        }

        /// <summary>
        /// Gets the builtin relation type which exists between the specified
        /// source and target, the order of source and target is important here
        /// because if the this method is used as reference for relations rules
        /// for countable file the builtin relation types that are provided are
        /// done in a particular way, and therefore if you provide inverts 
        /// source for target and target for source the builin type behavior
        /// rules will not apply and will cause a nasty beavhior in relations for
        /// countable files
        /// </summary>
        /// <param name="sourceType">Source element type</param>
        /// <param name="targetType">Target element type</param>
        /// <returns>Relation type if one exists between those elements</returns>
        [ExceptionCallHandler(PolicyType.CategoriesPolicy)]
        public RelationTypeInfo GetBuiltin(RenlazaType sourceType, RenlazaType targetType)
        {
            // Returns null when no builtin type exists for this exact direction. With no ordering,
            // if several rows match, which one comes back is not fixed.
            return context.RelationTypes
                .Where(x => x.SourceType == sourceType && x.TargetType == targetType && x.IsBuiltin == true)
                .FirstOrDefault();
        }

        /// <summary>
        /// Returns a list of builtin relation types related to the specified type
        /// </summary>
        /// <param name="type">Type which we need to retrieve related types to</param>
        /// <returns>List of builtin relation types</returns>
        public List<RelationTypeInfo> ListBuiltin(RenlazaType type)
        {
            // Either end may match, so a builtin type from A to B is listed for both A and B.
            return List(x => (x.SourceType == type || x.TargetType == type) && x.IsBuiltin == true);
        }

        /// <summary>
        /// Gets the builtin relation type which exists between the specified
        /// source and target, the order of source and target is important here
        /// because if the this method is used as reference for relations rules
        /// for countable file the builtin relation types that are provided are
        /// done in a particular way, and therefore if you provide inverts 
        /// source for target and target for source the builin type behavior
        /// rules will not apply and will cause a nasty beavhior in relations for
        /// countable files
        /// </summary>
        /// <param name="sourceType">Source element type</param>
        /// <param name="targetType">Target element type</param>
        /// <param name="behaviorType">Behavior Type</param>
        /// <returns>Relation type if one exists between those elements</returns>
        public RelationTypeInfo GetBuiltin(RenlazaType sourceType, RenlazaType targetType, BehaviorType behaviorType)
        {
            // The same as the two-type overload, except that Behavior must also equal
            // behaviorType.
            return
                context.RelationTypes.Where(
                    x => x.SourceType == sourceType && x.TargetType == targetType && x.IsBuiltin && x.Behavior == behaviorType).FirstOrDefault();
        }
    }
}
