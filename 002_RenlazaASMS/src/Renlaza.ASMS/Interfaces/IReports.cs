using Renlaza.ASMS.Entities;
using Renlaza.Common.Entities;
using System.Collections.Generic;

namespace Renlaza.ASMS.Interfaces
{
    /// <summary>
    /// Interface IReports
    /// </summary>
    public interface IReports
    {
        /// <summary>
        /// Gets the object.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <returns>ReportInfo.</returns>
        ReportInfo GetObject(int id);

        /// <summary>
        /// Updates the specified item.
        /// </summary>
        /// <param name="item">The item.</param>
        void Update(ReportInfo item);

        /// <summary>
        /// Adds the specified item.
        /// </summary>
        /// <param name="item">The item.</param>
        void Add(ReportInfo item);

        /// <summary>
        /// Deletes the specified identifier.
        /// </summary>
        /// <param name="id">The identifier.</param>
        void Delete(int id);

        /// <summary>
        /// Lists this instance.
        /// </summary>
        /// <returns>List&lt;ReportInfo&gt;.</returns>
        List<ReportInfo> List();

        /// <summary>
        /// Lists the specified application.
        /// </summary>
        /// <param name="app">The application.</param>
        /// <returns>List&lt;ReportInfo&gt;.</returns>
        List<ReportInfo> List(ApplicationCode app);

        /// <summary>
        /// Searches the specified filter.
        /// </summary>
        /// <param name="filter">The filter.</param>
        /// <returns>List&lt;ReportInfo&gt;.</returns>
        List<ReportInfo> Search(string filter);
    }
}
