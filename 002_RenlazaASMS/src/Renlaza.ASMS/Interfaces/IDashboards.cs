using System.Collections.Generic;
using Renlaza.Common.Entities;

namespace Renlaza.ASMS.Interfaces
{
    /// <summary>
    /// Interface for dashboards managent
    /// </summary>
    public interface IDashboards
    {
        /// <summary>
        /// Get a Dashboard
        /// </summary>
        /// <param name="id">Dashboard id</param>
        /// <returns>Dashboard</returns>
        DashBoardInfo GetObject(int id);

        /// <summary>
        /// Update a Dashboard
        /// </summary>
        /// <param name="item">Dashboard Information</param>  
        void Update(DashBoardInfo item);

        /// <summary>
        /// Add a Dashboard
        /// </summary>
        /// <param name="item">Dashboard Information</param>  
        void Add(DashBoardInfo item);

        /// <summary>
        /// Delete a Dashboard
        /// </summary>
        /// <param name="id">Dashboard Id</param>
        void Delete(int id);

        /// <summary>
        /// List all Dashboards
        /// </summary>
        /// <param name="app">application</param>
        /// <returns>List of Dashboards</returns>
        List<DashBoardInfo> List(ApplicationCode? app = null);

        /// <summary>
        /// Search Dashboards
        /// </summary>
        /// <param name="filter">Filter</param>
        /// <param name="app">application</param>
        /// <returns>List of Dashboards</returns>
        List<DashBoardInfo> Search(string filter, ApplicationCode? app = null);
    }
}
