using Renlaza.ASMS.Entities;
using System;
using System.Collections.Generic;

namespace Renlaza.ASMS.Interfaces
{
    /// <summary>
    /// Interface IRouting
    /// </summary>
    public interface IRouting
    {
        /// <summary>
        /// Adds the routine.
        /// </summary>
        /// <param name="item">The item.</param>
        void AddRouting(RoutingInfo item);

        /// <summary>
        /// Adds the configuration.
        /// </summary>
        /// <param name="item">The item.</param>
        void AddConfig(RoutingConfigInfo item);

        /// <summary>
        /// Adds the manual.
        /// </summary>
        /// <param name="item">The item.</param>
        void AddManual(RoutingManualInfo item);

        /// <summary>
        /// Adds the execution.
        /// </summary>
        /// <param name="item">The item.</param>
        void AddExec(RoutingExecInfo item);

        /// <summary>
        /// Updates the routine.
        /// </summary>
        /// <param name="item">The item.</param>
        void UpdateRouting(RoutingInfo item);

        /// <summary>
        /// Gets the object.
        /// </summary>
        /// <param name="routingId">The routing identifier.</param>
        /// <returns>RoutingInfo.</returns>
        RoutingInfo GetObject(int routingId);

        /// <summary>
        /// Deletes the specified routing identifier.
        /// </summary>
        /// <param name="routingId">The routing identifier.</param>
        void DeleteRouting(int routingId);

        /// <summary>
        /// Deletes the configuration.
        /// </summary>
        /// <param name="routingConfigId">The routing configuration identifier.</param>
        void DeleteConfig(int routingConfigId);

        /// <summary>
        /// Lists the specified status.
        /// </summary>
        /// <param name="status">The status.</param>
        /// <param name="projectId">The project identifier.</param>
        /// <returns>List&lt;RoutingInfo&gt;.</returns>
        List<RoutingInfo> List(RoutingStage status, int? projectId = null);

        /// <summary>
        /// Searches the specified where.
        /// </summary>
        /// <param name="where">The where.</param>
        /// <param name="status">The status.</param>
        /// <param name="projectId">The project id.</param>
        /// <returns>List&lt;RoutingInfo&gt;.</returns>
        List<RoutingInfo> Search(string where, RoutingStage status, int projectId);

        /// <summary>
        /// Lists all.
        /// </summary>
        /// <param name="filter">The filter.</param>
        /// <returns>List&lt;RoutingInfo&gt;.</returns>
        List<RoutingInfo> ListAll(string filter);

        /// <summary>
        /// Lists the configure.
        /// </summary>
        /// <param name="routingId">The routing identifier.</param>
        /// <param name="type">The type.</param>
        /// <returns>List&lt;RoutingConfigInfo&gt;.</returns>
        List<RoutingConfigInfo> ListConfig(int routingId, RoutingType type);

        /// <summary>
        /// Determines whether [is user inactive] [the specified user identifier].
        /// </summary>
        /// <param name="userId">The user identifier.</param>
        /// <param name="initialDate">First day of rest.</param>
        /// <param name="finalDate">Last day of rest.</param>
        /// <returns><c>true</c> if [is user inactive] [the specified user identifier]; otherwise, <c>false</c>.</returns>
        bool IsUserInactive(int userId, DateTime initialDate, DateTime finalDate);

        /// <summary>
        /// Takes the same user and date range as IsUserInactive, where initialDate is the first day
        /// of rest and finalDate is the last. Callers should pass the range in that order. The
        /// result is a yes or no answer about reassigning that user's work over the range, separate
        /// from the inactivity check, so neither method's result stands in for the other.
        /// </summary>
        bool IsPossibleToReassign(int userId, DateTime initialDate, DateTime finalDate);

        /// <summary>
        /// Searches the specialist no routing.
        /// </summary>
        /// <param name="filter">The filter.</param>
        /// <param name="routingId">The routing identifier.</param>
        /// <param name="projectId">The project identifier.</param>
        /// <returns>List&lt;UserInfo&gt;.</returns>
        List<UserInfo> SearchSpecialistnoRouting(string filter, int routingId, int projectId);
    }
}
