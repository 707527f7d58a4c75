using Renlaza.ASMS.Entities;

namespace Renlaza.ASMS.Interfaces
{
    /// <summary>
    /// Interface IRelationable
    /// </summary>
    public interface IRelationable
    {
        /// <summary>
        /// Gets the relation object.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <returns>RelationableInfo.</returns>
        RelationableInfo GetRelationObject(int id);
    }
}
