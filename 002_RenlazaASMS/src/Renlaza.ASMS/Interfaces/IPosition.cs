using Renlaza.ASMS.Entities;
using System;
using System.Collections.Generic;

namespace Renlaza.ASMS.Interfaces
{
    /// <summary>
    /// Interface IPositions
    /// </summary>
    public interface IPositions
    {
        /// <summary>
        /// List position history by user.
        /// </summary>
        /// <param name="type">User to list position history.</param>
        /// <param name="id">Id of the type.</param>
        /// <returns>List&lt;PositionInfo&gt;.</returns>
        List<PositionInfo> List(RenlazaType type, int id);

        /// <summary>
        /// List position history by id.
        /// </summary>
        /// <param name="type">Property to apply the consultation.</param>
        /// <param name="id">Id of the queried item.</param>
        /// <param name="startDate">Start date of list.</param>
        /// <param name="endDate">End date of list.</param>
        /// <returns>List&lt;PositionInfo&gt;.</returns>
        List<PositionInfo> List(RenlazaType type, int id, DateTime startDate, DateTime endDate);

        /// <summary>
        /// Deletes the specified identifier.
        /// </summary>
        /// <param name="id">The identifier.</param>
        void Delete(int id);

        /// <summary>
        /// Gets the object.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <returns>PositionInfo.</returns>
        PositionInfo GetObject(int id);

		/// <summary>
		/// Gets the last position.
		/// </summary>
		/// <param name="type">The type.</param>
		/// <param name="id">The identifier.</param>
		/// <returns>PositionInfo.</returns>
		PositionInfo GetLast(RenlazaType type, int id);

		/// <summary>
		/// Adds the specified item.
		/// </summary>
		/// <param name="item">The item.</param>
		void Add(PositionInfo item);
    }
}
