using System.Collections.Generic;
using Renlaza.ASMS.Entities;

namespace Renlaza.ASMS.Interfaces
{
    /// <summary>
    /// Interface for group managent
    /// </summary>
    public interface IGroup
    {
        /// <summary>
        /// Add a group
        /// </summary>
        /// <param name="item">group</param>
        void Add(GroupInfo item);

        /// <summary>
        /// Add a group
        /// </summary>
        /// <param name="item">group</param>
        /// <param name="projectId">project</param>
        /// <param name="type">type</param>
        void Add(GroupInfo item, int projectId, RenlazaType type);

        /// <summary>
        /// Update a group
        /// </summary>
        /// <param name="item">group </param>
        void Update(GroupInfo item);

        /// <summary>
        /// Delete a group
        /// </summary>
        /// <param name="groupId">groupId</param>
        void Delete(int groupId);

        /// <summary>
        /// Delete a group
        /// </summary>
        /// <param name="groupId">groupId</param>
        /// <param name="projectId">project</param>
        /// <param name="type">type</param>
        void Delete(int groupId, int projectId, RenlazaType type);

        /// <summary>
        /// Get a group
        /// </summary>
        /// <param name="id">item id</param>
        /// <returns>group</returns>
        GroupInfo GetObject(int id);

        /// <summary>
        /// Add a group
        /// </summary>
        /// <param name="groupId">groupId</param>
        /// <param name="projectId">projectId</param>
        /// <param name="type">type</param>
        void AddProject(int groupId, int projectId, RenlazaType type);

        /// <summary>
        /// Delete a group
        /// </summary>
        /// <param name="groupId">groupId</param>
        /// <param name="projectId">projectId</param>
        /// <param name="type">type</param>
        void DeleteProject(int groupId, int projectId, RenlazaType type);

        /// <summary>
        /// Add a user
        /// </summary>
        /// <param name="groupId">groupId</param>
        /// <param name="userId">userId</param>
        void AddUser(int groupId, int userId);

        /// <summary>
        /// Add a supervisor
        /// </summary>
        /// <param name="groupId">groupId</param>
        /// <param name="userId">userId</param>
        void AddSupervisor(int groupId, int userId);

        /// <summary>
        /// Delete a user
        /// </summary>
        /// <param name="groupId">groupId</param>
        /// <param name="userId">userId</param>
        void DeleteUser(int groupId, int userId);

        /// <summary>
        /// Delete a super visor
        /// </summary>
        /// <param name="groupId">groupId</param>
        /// <param name="userId">userId</param>
        void DeleteSupervisor(int groupId, int userId);

        /// <summary>
        /// Search all groups
        /// </summary>
        /// <param name="filter">text to search</param>
        /// <returns> List </returns>
        List<GroupInfo> ListSearch(string filter);

        /// <summary>
        /// List group by project
        /// </summary>
        /// <param name="projectId">projectId</param>
        /// <returns>List of groups</returns>
        List<GroupInfo> ListGroupbyProject(int projectId);

        /// <summary>
        /// List group by service
        /// </summary>
        /// <param name="serviceId">service</param>
        /// <param name="projectId">project</param>
        /// <param name="closed">type</param>
        /// <returns>List of groups</returns>
        List<GroupInfo> ListGroupbyService(int serviceId, int? projectId = null, bool closed = false);

        /// <summary>
        /// List group by service state 
        /// </summary>
        /// <param name="serviceId">service</param>
        /// <param name="stateId">state</param>
        /// <returns>List of groups</returns>
        List<GroupInfo> ListGroupbyServiceState(int serviceId, int? stateId = null);

        /// <summary>
        /// List group by specialist
        /// </summary>
        /// <param name="userId">specialist</param>
        /// <param name="projectId">project</param>
        /// <returns>List of groups</returns>
        List<GroupInfo> ListGroupbySpecialist(int userId, int? projectId = null);

        /// <summary>
        /// List all groups by project
        /// </summary>
        /// <param name="projectId">project id</param>
        /// <returns>List of groups</returns>
        List<GroupInfo> ListAllGroupbyProject(int projectId);

        /// <summary>
        /// List group by service profile
        /// </summary>
        /// <param name="serviceId">service</param>
        /// <param name="profileId">profile id</param>
        /// <returns>List of groups</returns>
        List<GroupInfo> ListGroupbyServiceProfile(int serviceId, int? profileId = null);

        /// <summary>
        /// List all groups by service profile
        /// </summary>
        /// <param name="serviceId">service</param>
        /// <param name="projectId">project</param>
        /// <param name="closed">type</param>
        /// <param name="profileId">profile</param>
        /// <returns>List of groups</returns>
        List<GroupInfo> ListAllGroupbyServiceProfile(int serviceId, int? projectId = null, bool closed = false, int[] profileId = null);

        /// <summary>
        /// List all group by specialist by project
        /// </summary>
        /// <param name="userId">userId</param>
        /// <param name="projectId">projectId</param>
        /// <returns>List of groups</returns>
        List<GroupInfo> ListAllGroupbySpecialist(int userId, int? projectId = null);

        /// <summary>
        /// List all groups by vote By project
        /// </summary>
        /// <param name="voteId">vote id</param>
        /// <param name="projectId">project id</param>
        /// <returns>List of groups</returns>
        List<GroupInfo> ListAllGroupbyVote(int voteId, int? projectId = null);

        /// <summary>
        /// Search all groups
        /// </summary>
        /// <param name="filter">text to search</param>
        /// <param name="projectId"> project id</param>
        /// <returns> List </returns>
        List<GroupInfo> SearchGroupbyProject(string filter, int projectId);

        /// <summary>
        ///  Search all groups
        /// </summary>
        /// <param name="filter">text to search</param>
        /// <param name="projectId">project id</param>
        /// <returns> List </returns>
        List<GroupInfo> SearchAllGroupbyProject(string filter, int projectId);

        /// <summary>
        /// Search all group no project
        /// </summary>
        /// <param name="filter">text to search</param>
        /// <param name="projectId">project id</param>
        /// <param name="type">Arandatype for project </param>
        /// <returns>List</returns>
        List<GroupInfo> SearchnoProject(string filter, int projectId, RenlazaType type);

        /// <summary>
        /// Search all groups by project
        /// </summary>
        /// <param name="filter">text to search</param>
        /// <param name="projectId">projectId</param>
        /// <param name="userId">user id</param>
        /// <returns> List </returns>
        List<GroupInfo> SearchGroupnoSpecialist(string filter, int projectId, int userId);

        /// <summary>
        /// Search all groups by project
        /// </summary>
        /// <param name="filter">text to search</param>
        /// <param name="projectId">project id</param>
        /// <returns> List </returns>
        List<GroupInfo> SearchAllGroupnoSpecialist(string filter, int projectId, int userId);

        /// <summary>
        /// View areas by project
        /// </summary>
        /// <param name="projectId">project</param>
        /// <returns>List</returns>
        List<GroupInfo> ListAreabyProject(int projectId);

        /// <summary>
        /// View all areas by project
        /// </summary>
        /// <param name="projectId">project</param>
        /// <returns>List</returns>
        List<GroupInfo> ListAllAreabyProject(int projectId);

        /// <summary>
        /// Search all areas
        /// </summary>
        /// <param name="filter">text to search</param>
        /// <param name="projectId">project id</param>
        /// <returns> List </returns>
        List<GroupInfo> SearchAreabyProject(string filter, int projectId);

        /// <summary>
        /// Search all area by project
        /// </summary>
        /// <param name="filter">text to search</param>
        /// <param name="projectId">project id</param>
        /// <returns> List </returns>
        List<GroupInfo> SearchAllAreabyProject(string filter, int projectId);

        /// <summary>
        /// List all client group by project
        /// </summary>
        /// <param name="projectId">project id</param>
        /// <returns>List of groups</returns>
        List<GroupInfo> ListAllClientGroupbyProject(int projectId);

        /// <summary>
        /// Search all client group 
        /// </summary>
        /// <param name="filter">text to search</param>
        /// <param name="projectId"> project id</param>
        /// <returns> List </returns>
        List<GroupInfo> SearchAllClientGroupbyProject(string filter, int projectId);

        /// <summary>
        /// Search all group no service
        /// </summary>
        /// <param name="filter">text to search</param>
        /// <param name="projectId">project id</param>
        /// <param name="serviceId">service id</param>
        /// <param name="profileId">profile</param>
        /// <returns>List</returns>
        List<GroupInfo> SearchGroupnoService(string filter, int projectId, int serviceId, int[] profileId = null);

        /// <summary>
        /// Search all group no client
        /// </summary>
        /// <param name="filter">text to search</param>
        /// <param name="projectId">project id</param>
        /// <param name="userId">user id</param>
        /// <returns>List</returns>
        List<GroupInfo> SearchGroupnoClient(string filter, int projectId, int userId);

        /// <summary>
        /// List all group by client by project
        /// </summary>
        /// <param name="userId">userId</param>
        /// <param name="projectId">projectId</param>
        /// <returns>List of groups</returns>
        List<GroupInfo> ListAllGroupbyClient(int userId, int? projectId = null);

        /// <summary>
        /// Update a group profile
        /// </summary>
        /// <param name="groupId">group id</param>
        /// <param name="projectId">project id</param>
        /// <param name="profileId">profile</param>
        /// <param name="calendarId">calendar</param>
        void UpdateProfile(int groupId, int projectId, int? profileId, int? calendarId);

        /// <summary>
        /// Update a group profile
        /// </summary>
        /// <param name="groupId">group id</param>
        /// <param name="projectId">project id</param>
        /// <param name="profileId">profile</param>
        void UpdateProfile(int groupId, int projectId, int? profileId);

        /// <summary>
        /// Get profile by Group
        /// </summary>
        /// <param name="groupId">group</param>
        /// <param name="projectId">project</param>
        /// <param name="profileId">profile</param>
        /// <param name="calendarId">calendar</param>  
        void GetProfile(int groupId, int projectId, out int? profileId, out int? calendarId);

        /// <summary>
        /// Get current calendar
        /// </summary>
        /// <param name="groupId">group id</param>
        /// <param name="projectId">project id</param>
        /// <returns>calendarId</returns>
        int? GetCurrentCalendar(int groupId, int projectId);
        

        /// <summary>
        /// List groups by project
        /// </summary>
        /// <param name="projectId">projectId</param>
        /// <param name="profileId">profile</param>
        /// <returns>List</returns>
        List<GroupInfo> ListGroupbyProjectProfile(int projectId, int? profileId = null);

        /// <summary>
        /// List groups no profile by project
        /// </summary>
        /// <param name="filter">text to filter</param>
        /// <param name="projectId">projectId</param>
        /// <param name="profileId">profile</param>
        /// <returns>List</returns>
        List<GroupInfo> SearchnoProfile(string filter, int projectId, int profileId);

        /// <summary>
        /// List groups by profile
        /// </summary>
        /// <param name="projectId">project</param>
        /// <param name="profileId">profile</param>
        /// <returns>List</returns>
        List<GroupInfo> ListbyProfile(int projectId, int profileId);

        /// <summary>
        /// Search not view group
        /// </summary>
        /// <param name="filter">text to search</param>
        /// <param name="projectId">project id</param>
        /// <param name="viewId">view id</param>
        /// <returns> List </returns>
        List<GroupInfo> SearchnoView(string filter, int projectId, int viewId);

        /// <summary>
        /// Add a group view
        /// </summary>
        /// <param name="groupId">group</param>
        /// <param name="viewId">view id</param>
        void AddView(int groupId, int viewId);

        /// <summary>
        /// List all groups by view By project
        /// </summary>
        /// <param name="viewId">viewid</param>
        /// <param name="projectId">project id</param>
        /// <returns>List of groups</returns>
        List<GroupInfo> ListAllGroupbyView(int viewId,  int? projectId = null);

        /// <summary>
        /// Delete a view group
        /// </summary>
        /// <param name="groupId">groupId</param>
        /// <param name="viewId">viewId</param>
        void DeleteView(int groupId, int viewId);
    }
}
