using Renlaza.ASMS.Entities;
using System.Collections.Generic;

namespace Renlaza.ASMS.Interfaces
{
    /// <summary>
    /// Interface IRelationType
    /// </summary>
    public interface IRelationType
    {
        /// <summary>
        /// Adds the specified item.
        /// </summary>
        /// <param name="item">The item.</param>
        void Add(RelationTypeInfo item);

        /// <summary>
        /// Updates the specified item.
        /// </summary>
        /// <param name="item">The item.</param>
        void Update(RelationTypeInfo item);

        /// <summary>
        /// Deletes the specified identifier.
        /// </summary>
        /// <param name="id">The identifier.</param>
        void Delete(int id);

        /// <summary>
        /// Gets the object.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <returns>RelationTypeInfo.</returns>
        RelationTypeInfo GetObject(int id);

        /// <summary>
        /// Lists this instance.
        /// </summary>
        /// <returns>List&lt;RelationTypeInfo&gt;.</returns>
        List<RelationTypeInfo> List();

        /// <summary>
        /// Lists the specified item.
        /// </summary>
        /// <param name="sourceType">Type of the item.</param>
        /// <param name="targetType">Type of the item.</param>
        /// <returns>IList&lt;RelationTypeInfo&gt;.</returns>
        List<RelationTypeInfo> List(RenlazaType sourceType, RenlazaType targetType);

        /// <summary>
        /// Lists the targets.
        /// </summary>
        /// <param name="sourceType">Type of the item.</param>
        /// <returns>IList&lt;RelationClassInfo&gt;.</returns>
        List<RelationClassInfo> ListTargets(RenlazaType sourceType);

        /// <summary>
        /// Gets the builtin.
        /// </summary>
        /// <param name="sourceType">Type of the item source.</param>
        /// <param name="targetType">Type of the item target.</param>
        /// <returns>RelationTypeInfo.</returns>
        RelationTypeInfo GetBuiltin(RenlazaType sourceType, RenlazaType targetType);

        /// <summary>
        /// Lists the builtin.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <returns>List&lt;RelationTypeInfo&gt;.</returns>
        List<RelationTypeInfo> ListBuiltin(RenlazaType type);

        /// <summary>
        /// Gets the builtin.
        /// </summary>
        /// <param name="sourceType">Type of the item source.</param>
        /// <param name="targetType">Type of the item target.</param>
        /// <param name="behaviorType">Type of the behavior.</param>
        /// <returns>RelationTypeInfo.</returns>
        RelationTypeInfo GetBuiltin(RenlazaType sourceType, RenlazaType targetType, BehaviorType behaviorType);
    }
}
