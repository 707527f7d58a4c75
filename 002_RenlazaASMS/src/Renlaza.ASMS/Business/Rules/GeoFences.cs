/*
 * Exposes geofence business rules by delegating to a geofence data-access object that is created
 * lazily. Reads call the DAO directly. Add, Update and Delete each wrap a single DAO call in a
 * transaction opened on the injected context, rolling back and rethrowing on any exception.
 * ListSearchValues turns the full geofence list into name and id pairs for search lists.
 */
using System;
using System.Collections.Generic;
using Renlaza.ASMS.Data.Access;
using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Exceptions;
using Renlaza.ASMS.Interfaces;
using System.Data.Entity;

namespace Renlaza.ASMS.Business.Rules
{
    /// <summary>
    /// Reglas de negocio de las geocercas
    /// </summary>
    public class GeoFences : IGeoFences, ISearchable
    {
        /// <summary>
        /// Data access context
        /// </summary>
        private readonly BaseContext context;
        /// <summary>
        /// The DAO is built on the first call that touches moduleGeoFence; the constructor only
        /// stores the Lazy wrapper.
        /// </summary>
        private readonly Lazy<GeoFenceDAO> lazyModuleGeoFence;
        private GeoFenceDAO moduleGeoFence
        {
            get { return lazyModuleGeoFence.Value; }
        }

        /// <summary>
        /// Constructor de la clase GeoFences
        /// </summary>
        public GeoFences(BaseContext _context, Lazy<GeoFenceDAO> _lazyModuleGeoFence)
        {
            // The transactions in Add, Update and Delete are opened on this context, so they cover
            // the DAO's changes only if the DAO writes through the same context instance.
            context = _context;
            lazyModuleGeoFence = _lazyModuleGeoFence;
        }

        /// <summary>
        /// Gets the list of geofences
        /// </summary>
        /// <returns>The geofence list</returns>
        [ExceptionCallHandler(Common.Exceptions.PolicyType.TwoLayers)]
        public List<GeoFenceInfo> List()
        {
            return moduleGeoFence.List();
        }

        /// <summary>
        /// Searches the geofences that match the filter.
        /// </summary>
        /// <param name="filter">Search text.</param>
        /// <returns>The geofences found</returns>
        [ExceptionCallHandler(Common.Exceptions.PolicyType.TwoLayers)]
        public List<GeoFenceInfo> Search(string filter)
        {
            // The filter text is passed unchanged to the DAO, which decides how it matches.
            return moduleGeoFence.Search(filter);
        }

        /// <summary>
        /// Adds a new item.
        /// </summary>
        /// <param name="item">The item.</param>
        [ExceptionCallHandler(Common.Exceptions.PolicyType.TwoLayers)]
        public void Add(GeoFenceInfo item)
        {
            // The transaction commits only after the DAO call returns, and the using block
            // disposes of it on every path.
            using (var transaction = context.Database.BeginTransaction())
            {
                try
                {
                    moduleGeoFence.Add(item);
                    transaction.Commit();
                }
                catch
                {
                    // The bare catch takes any exception, and throw without an argument rethrows
                    // it with its original stack trace after the rollback.
                    transaction.Rollback();
                    throw;
                }
            }
        }

        /// <summary>
        /// Updates the specified item.
        /// </summary>
        /// <param name="item">The item.</param>
        [ExceptionCallHandler(Common.Exceptions.PolicyType.TwoLayers)]
        public void Update(GeoFenceInfo item)
        {
            using (var transaction = context.Database.BeginTransaction())
            {
                try
                {
                    moduleGeoFence.Update(item);
                    transaction.Commit();
                }
                catch
                {
                    transaction.Rollback();
                    throw;
                }
            }
        }

        /// <summary>
        /// Deletes the specified GeoFenceId.
        /// </summary>
        /// <param name="GeoFenceId">The GeoFenceId.</param>
        [ExceptionCallHandler(Common.Exceptions.PolicyType.TwoLayers)]
        public void Delete(int GeoFenceId)
        {
            using (var transaction = context.Database.BeginTransaction())
            {
                try
                {
                    moduleGeoFence.Delete(GeoFenceId);
                    transaction.Commit();
                }
                catch
                {
                    transaction.Rollback();
                    throw;
                }
            }
        }

        /// <summary>
        /// Gets the object.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <returns>The object</returns>
        [ExceptionCallHandler(Common.Exceptions.PolicyType.TwoLayers)]
        public GeoFenceInfo GetObject(int id)
        {
            return moduleGeoFence.GetObject(id);
        }

        /// <summary>
        /// Each geofence returned by List becomes one SearchValue holding its Name and its Id as
        /// text; for example, Id 15 becomes "15". The items keep the order the DAO returns.
        /// </summary>
        [ExceptionCallHandler(Common.Exceptions.PolicyType.TwoLayers)]
        public List<SearchValue> ListSearchValues(string filter, int projectId, int modelId, RenlazaType type, string searchType)
        {
            List<SearchValue> items = new List<SearchValue>();
            // An empty geofence list gives an empty, non-null result.
            foreach (var item in moduleGeoFence.List())
            {
                SearchValue search = new SearchValue();
                search.Name = item.Name;
                search.Id = item.Id.ToString();
                items.Add(search);
            }
            return items;
        }
    }
}
