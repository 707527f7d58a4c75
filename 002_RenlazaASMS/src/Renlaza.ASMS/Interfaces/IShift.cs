using Renlaza.ASMS.Entities;
using System.Collections.Generic;

namespace Renlaza.ASMS.Interfaces
{
    /// <summary>
    /// Interface IShifts
    /// </summary>
    public interface IShifts
    {
        /// <summary>
        /// Lists the by group.
        /// </summary>
        /// <param name="groupId">The group identifier.</param>
        /// <returns>List&lt;ShiftInfo&gt;.</returns>
        List<ShiftInfo> ListbyGroup(int groupId);

        /// <summary>
        /// Lists the by user.
        /// </summary>
        /// <param name="userId">The user identifier.</param>
        /// <returns>List&lt;ShiftInfo&gt;.</returns>
        List<ShiftInfo> ListbyUser(int userId);

        /// <summary>
        /// Deletes the specified identifier.
        /// </summary>
        /// <param name="id">The identifier.</param>
        void Delete(int id);

        /// <summary>
        /// Gets the object.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <returns>ShiftInfo.</returns>
        ShiftInfo GetObject(int id);

        /// <summary>
        /// Updates the specified item.
        /// </summary>
        /// <param name="item">The item.</param>
        void Update(ShiftInfo item);

        /// <summary>
        /// Adds the specified item.
        /// </summary>
        /// <param name="item">The item.</param>
        void Add(ShiftInfo item);

        /// <summary>
        /// Gets the active by group.
        /// </summary>
        /// <param name="groupId">The group identifier.</param>
        /// <returns>ShiftInfo.</returns>
        ShiftInfo GetActivebyGroup(int groupId);

        /// <summary>
        /// Gets the active by user.
        /// </summary>
        /// <param name="userId">The user identifier.</param>
        /// <returns>ShiftInfo.</returns>
        ShiftInfo GetActivebyUser(int userId);
    }
}
