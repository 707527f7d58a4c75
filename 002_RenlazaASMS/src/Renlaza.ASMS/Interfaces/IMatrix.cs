using Renlaza.ASMS.Entities;
using System.Collections.Generic;

namespace Renlaza.ASMS.Interfaces
{
    /// <summary>
    /// Interface IMatrix
    /// </summary>
    public interface IMatrix
    {
        /// <summary>
        /// List impact method
        /// </summary>
        /// <param name="impactId">The impact id.</param>
        /// <param name="urgencyId">The urgency Id.</param>
        /// <param name="projectId">The project id.</param>
        /// <param name="type">item type.</param>
        /// <returns>MatrixInfo.</returns>
        MatrixInfo GetObject(int impactId, int urgencyId, int projectId, RenlazaType type);

        /// <summary>
        /// Lists the impact method.
        /// </summary>
        /// <param name="projectId">The project id.</param>
        /// <param name="type">item type.</param>
        /// <returns>List&lt;MatrixInfo&gt;.</returns>
        List<MatrixInfo> List(int projectId, RenlazaType type);

        /// <summary>
        /// Adds the impact method.
        /// </summary>
        /// <param name="item">The item.</param>
        void Add(MatrixInfo item);

        /// <summary>
        /// Updates the impact method.
        /// </summary>
        /// <param name="item">The item.</param>
        void Update(MatrixInfo item);

        /// <summary>
        /// Updates the specified list.
        /// </summary>
        /// <param name="list">The list.</param>
        void Update(List<MatrixInfo> list);
    }
}
