using Renlaza.ASMS.Entities;
using System.Collections.Generic;

namespace Renlaza.ASMS.Interfaces
{
    /// <summary>
    /// Interface IProcess
    /// </summary>
    public interface IProcess
    {
        /// <summary>
        /// Adds the specified item.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="projectId">The project id.</param>
        void Add(ProcessInfo item, int? projectId = null);

        /// <summary>
        /// Gets the object.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <returns>ProcessInfo.</returns>
        ProcessInfo GetObject(int id);

        /// <summary>
        /// Updates the specified item.
        /// </summary>
        /// <param name="item">The item.</param>
        void Update(ProcessInfo item);

        /// <summary>
        /// Deletes the specified process identifier.
        /// </summary>
        /// <param name="processId">The process identifier.</param>
        /// <param name="projectId">The project id.</param>
        void Delete(int processId, int? projectId = null);

        /// <summary>
        /// Lists the by service.
        /// </summary>
        /// <param name="serviceId">The service identifier.</param>
        /// <param name="closed">if set to <c>true</c> [closed].</param>
        /// <returns>List&lt;ProcessInfo&gt;.</returns>
        List<ProcessInfo> ListbyService(int serviceId, bool closed = false);

        /// <summary>
        /// Lists the by project.
        /// </summary>
        /// <param name="projectId">The project identifier.</param>
        /// <returns>List&lt;ProcessInfo&gt;.</returns>
        List<ProcessInfo> ListbyProject(int projectId);

        /// <summary>
        /// Lists the search.
        /// </summary>
        /// <param name="filter">The filter.</param>
        List<ProcessInfo> ListSearch(string filter);

        /// <summary>
        /// Searches the specified filter.
        /// </summary>
        /// <param name="filter">The filter.</param>
        /// <returns>List&lt;ProcessInfo&gt;.</returns>
        List<ProcessInfo> Search(string filter);

        /// <summary>
        /// Searches the by service.
        /// </summary>
        /// <param name="filter">The filter.</param>
        /// <param name="projectId">The project identifier.</param>
        /// <returns>List&lt;ProcessInfo&gt;.</returns>
        List<ProcessInfo> SearchnoProject(string filter, int projectId);

        /// <summary>
        /// Searches the by process.
        /// </summary>
        /// <param name="filter">The filter.</param>
        /// <param name="projectId">The project id.</param>
        /// <returns>List&lt;ProcessInfo&gt;.</returns>
        List<ProcessInfo> SearchbyProject(string filter, int projectId);

        /// <summary>
        /// Deletes the process.
        /// </summary>
        /// <param name="processId">The process identifier.</param>
        /// <param name="serviceId">The service identifier.</param>
        /// <param name="relationId">The relation identifier.</param>
        void DeleteService(int processId, int serviceId, int relationId);

        /// <summary>
        /// Adds the service.
        /// </summary>
        /// <param name="processId">The process identifier.</param>
        /// <param name="serviceId">The service identifier.</param>
        /// <param name="relationId">The relation identifier.</param>
        void AddService(int processId, int serviceId, int relationId);

        /// <summary>
        /// Searches the by service.
        /// </summary>
        /// <param name="filter">The filter.</param>
        /// <param name="projectId">The project id.</param>
        /// <param name="serviceId">The service id.</param>
        /// <returns>List&lt;ProcessInfo&gt;.</returns>
        List<ProcessInfo> SearchnoService(string filter, int projectId, int serviceId);

        /// <summary>
        /// Adds the service.
        /// </summary>
        /// <param name="processId">The process identifier.</param>
        /// <param name="projectId">The project id.</param>
        void AddProject(int processId, int projectId);

        /// <summary>
        /// Deletes the project.
        /// </summary>
        /// <param name="processId">The process identifier.</param>
        /// <param name="projectId">The project id.</param>
        void DeleteProject(int processId, int projectId);

        /// <summary>
        /// Starts the process.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <param name="parameters">Initial parameter list for the process</param>
        /// <returns>System.Int32.</returns>
        int StartProcess(int id, Dictionary<string, object> parameters);

        /// <summary>
        /// Completes the user task.
        /// </summary>
        /// <param name="instanceId">The instance identifier.</param>
        /// <param name="taskId">The task identifier.</param>
        /// <param name="variables">The variables.</param>
        void CompleteUserTask(int instanceId, string taskId, Dictionary<string, object> variables);
    }
}
