/*
 * Declares the contract for users. Most members scope users by project id, and some also by
 * RenlazaType. Queries cover clients, specialists and supervisors, grouped by project, group,
 * company (vendorId) or CI. Search members take a free-text filter; list members take ids. Several
 * overloads page results through a ref start value and a max.
 */
using System.Collections.Generic;
using Renlaza.ASMS.Entities;

namespace Renlaza.ASMS.Interfaces
{
    public interface IUser
    {
        void Add(UserInfo item);
        /// <summary>
        /// Overloads of Add, GetObject, Update and Delete take a project id and RenlazaType in
        /// addition to the base parameters.
        /// </summary>
        void Add(UserInfo item, int projectId, RenlazaType type);
        UserInfo GetObject(int id);
        /// <summary>
        /// Takes a list of user ids and returns one list, instead of one call per id.
        /// </summary>
        List<UserInfo> ListCompleteObjects(List<int> ids);
        UserInfo GetObject(int id, int projectId, RenlazaType type);
        UserInfo GetbyUserName(string userName);
        void Update(UserInfo item);
        void Update(UserInfo item, int projectId, RenlazaType type);
        void Delete(int userId);
        void Delete(int userId, int projectId, RenlazaType type);
        /// <summary>
        /// AddProject and DeleteProject link or unlink a user and project pair for a given type.
        /// </summary>
        void AddProject(int userId, int projectId, RenlazaType type);
        void DeleteProject(int userId, int projectId, RenlazaType type);

        List<UserInfo> ListSearch(string filter);
        List<UserInfo> SearchnoProject(string filter, int projectId, RenlazaType type);

        List<UserInfo> SearchClientnoCompany(string filter, int vendorId, int projectId);
        List<UserInfo> SearchClientbyProject(string filter, int projectId);
        List<UserInfo> SearchAllClientbyProject(string filter, int projectId);
        List<UserInfo> ListClientbyProject(int projectId);
        /// <summary>
        /// projectId is optional and defaults to null; the same default appears on the other group,
        /// company and CI members.
        /// </summary>
        List<UserInfo> ListClientbyCompany(int vendorId, int? projectId = null);

        List<UserInfo> ListAllClientbyProject(int projectId);
        List<UserInfo> ListAllClientbyCompany(int vendorId, int? projectId = null);

        List<UserInfo> SearchSpecialistnoGroup(string filter, int groupId, int projectId);
        List<UserInfo> SearchSupervisornoGroup(string filter, int groupId, int projectId);
        List<UserInfo> SearchSpecialistbyProject(string filter, int projectId);
        List<UserInfo> SearchAllSpecialistbyProject(string filter, int projectId);
        List<UserInfo> SearchAllSpecialist(string filter);
        List<UserInfo> ListSpecialistbyProject(int projectId);
        List<UserInfo> ListSpecialistbyGroup(int groupId, int? projectId = null);
        List<UserInfo> ListAllSpecialist();
        List<UserInfo> ListAllSpecialistbyProject(int projectId);
        List<UserInfo> ListAllSpecialistbyGroup(int groupId, int? projectId = null);
        List<UserInfo> ListAllSupervisorbyGroup(int groupId, int? projectId = null);
        List<UserInfo> ListSupervisorbyGroup(int groupId, int? projectId = null);

        List<UserInfo> SearchClientnoGroup(string filter, int groupId, int projectId);
        List<UserInfo> SearchClientbyGroup(string filter, int groupId, int projectId);
        List<UserInfo> ListAllClientsbyGroup(int groupId, int? projectId = null);
        List<UserInfo> ListClientsbyGroup(int groupId, int? projectId = null);

        /// <summary>
        /// The SearchCondition list forms filter by structured conditions instead of a single
        /// filter string.
        /// </summary>
        List<UserInfo> ListSearch(List<SearchCondition> lstItem);
        /// <summary>
        /// min is passed by ref, so the implementation can write a value back to the caller; max is
        /// passed by value.
        /// </summary>
        List<UserInfo> ListSearch(List<SearchCondition> lstItem, ref int min, int max);
        List<UserInfo> ListSearchClient(List<SearchCondition> lstItem, int projectId);
        List<UserInfo> ListSearchClient(List<SearchCondition> lstItem, int projectId, ref int min, int max);
        List<UserInfo> ListSearchSpecialist(List<SearchCondition> lstItem, int projectId);
        List<UserInfo> ListSearchSpecialist(List<SearchCondition> lstItem, int projectId, ref int min, int max);

        List<UserInfo> ListAllSpecialistbyIds(int[] ids, int? projectId = null);
        /// <summary>
        /// onlyActive is required here, while type and projectId are optional and default to null.
        /// </summary>
        List<UserInfo> ListbyIds(int[] ids, bool onlyActive, RenlazaType? type = null, int? projectId = null);

        List<UserInfo> SearchAllSpecialistnoIds(string filter, int[] ids, int? projectId = null);
        /// <summary>
        /// Takes a filter and an int array of ids, with the same onlyActive, type and projectId
        /// parameters as ListbyIds.
        /// </summary>
        List<UserInfo> SearchnoIds(string filter, int[] ids, bool onlyActive, RenlazaType? type = null, int? projectId = null);

        List<UserInfo> SearchClientbyCompany(string filter, int vendorId, int projectId);

        List<UserInfo> SearchClientnoCI(string filter, int ciId, int projectId);

        /// <summary>
        /// closed is optional and defaults to false.
        /// </summary>
        List<UserInfo> ListAllClientbyCI(int ciId, int? projectId = null, bool closed = false);

        List<UserInfo> Search(string filter);
        List<UserInfo> SearchAll(string filter);
        List<UserInfo> SearchSpecialist(string filter);

        /// <summary>
        /// profileId is nullable, so a null can be passed for the user and project pair.
        /// </summary>
        void UpdateProfile(int userId, int projectId, int? profileId);

        /// <summary>
        /// Returns the profile and calendar ids through out parameters. Both are nullable, so
        /// either may come back empty.
        /// </summary>
        void GetProfile(int userId, int projectId, out int? profileId, out int? calendarId);

        List<UserInfo> ListAvailableSpecialistbyGroup(int groupId, int? projectId = null);

        /// <summary>
        /// Takes an array of project ids; pageinfo is optional and defaults to null, as in
        /// ListClientbyProjects.
        /// </summary>
        List<UserInfo> SearchClientbyProjects(string filter, int[] projectIds, PageInfo pageinfo = null);

        List<UserInfo> ListClientbyProjects(int[] projectIds, PageInfo pageinfo = null);
        List<UserInfo> SearchnoProfile(string filter, int projectId, int profileId);
        List<UserInfo> ListbyProfile(int projectId, int profileId);
    }
}
