using Renlaza.ASMS.Entities;
using System.Collections.Generic;

namespace Renlaza.ASMS.Interfaces
{
    /// <summary>
    /// Interface ISearchable
    /// </summary>
    public interface ISearchable
    {
        /// <summary>
        /// Lists the state of the search values.
        /// </summary>
        /// <param name="filter">The filter.</param>
        /// <param name="projectId">The project identifier.</param>
        /// <param name="modelId"> The model identifier.</param>
        /// <param name="type">The type.</param>
        /// <param name="searchType">Type of the search.</param>
        /// <returns>List&lt;SearchValue&gt;.</returns>
        List<SearchValue> ListSearchValues(string filter, int projectId, int modelId, RenlazaType type, string searchType);
    }
}
