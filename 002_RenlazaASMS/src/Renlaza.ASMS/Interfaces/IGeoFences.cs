using System.Collections.Generic;
using Renlaza.ASMS.Entities;

namespace Renlaza.ASMS.Interfaces
{
    /// <summary>
    /// Interface for geofences managent
    /// </summary>
    public interface IGeoFences
    {
        /// <summary>
        /// List all GeoFences
        /// </summary>
        /// <returns>List</returns>
        List<GeoFenceInfo> List();

        /// <summary>
        /// Search all items
        /// </summary>
        /// <param name="filter">text to search</param>
        /// <returns>List</returns>
        List<GeoFenceInfo> Search(string filter);

        /// <summary>
        /// Add a geofence
        /// </summary>
        /// <param name="item">geofence info</param>
        void Add(GeoFenceInfo item);

        /// <summary>
        /// Update a geofence
        /// </summary>
        /// <param name="item">geofence info</param>
        void Update(GeoFenceInfo item);

        /// <summary>
        /// Delete a geofence
        /// </summary>
        /// <param name="GeoFenceId">geofence id</param>
        void Delete(int GeoFenceId);

        /// <summary>
        /// Get a item
        /// </summary>
        /// <param name="id">item id</param>
        /// <returns>Item</returns>
        GeoFenceInfo GetObject(int id);
    }
}
