using Renlaza.ASMS.Entities;
using System.Collections.Generic;

namespace Renlaza.ASMS.Interfaces
{
    /// <summary>
    /// Interface INews
    /// </summary>
    public interface INews
    {
        /// <summary>
        /// Adds the specified item.
        /// </summary>
        /// <param name="item">The item.</param>
        void Add(NewsInfo item);

        /// <summary>
        /// Gets the object.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <returns>NewsInfo.</returns>
        NewsInfo GetObject(int id);

        /// <summary>
        /// Updates the specified item.
        /// </summary>
        /// <param name="item">The item.</param>
        void Update(NewsInfo item);

        /// <summary>
        /// Deletes the specified identifier.
        /// </summary>
        /// <param name="newsId">The news identifier.</param>
        void Delete(int newsId);

        /// <summary>
        /// Updates the order field.
        /// </summary>
        /// <param name="newsId">The news identifier.</param>
        /// <param name="idOrder">Order of the identifier.</param>
        void UpdateOrderField(int newsId, int idOrder);

        /// <summary>
        /// Lists the specified start row index.
        /// </summary>
        /// <param name="projectId">The project identifier.</param>
        /// <returns>List&lt;NewsInfo&gt;.</returns>
        List<NewsInfo> List(int projectId);

        /// <summary>
        /// Searches the by project.
        /// </summary>
        /// <param name="filter">The filter.</param>
        /// <param name="projectId">The project identifier.</param>
        /// <returns>List&lt;NewsInfo&gt;.</returns>
        List<NewsInfo> SearchbyProject(string filter, int projectId);

        /// <summary>
        /// Lists the by project.
        /// </summary>
        /// <param name="projectId">The project identifier.</param>
        /// <returns>List&lt;NewsInfo&gt;.</returns>
        List<NewsInfo> ListbyProject(int projectId);
    }
}
