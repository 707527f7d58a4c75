namespace Renlaza.CMDB.Interfaces
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using Renlaza.ASMS.Entities;
    using Renlaza.CMDB.Entities;
    using Renlaza.CMDB.Web;

    /// <summary>
    /// Interface using to contract methods using to CCI
    /// </summary>
    public interface ICI
    {
        /// <summary>
        /// Obtain a specific CI
        /// </summary>
        /// <param name="ciId">Identifier CI</param>
        /// <returns>The CI</returns>
        CIInfo GetObject(int ciId);

        /// <summary>
        /// Add a new CI
        /// </summary>
        /// <param name="item">The CI to add</param>
        /// <param name="projectId">Identifier Project</param>
        /// <returns>The added CI</returns>
        CIInfo Add(CIInfo item, int? projectId = null);

        /// <summary>
        /// Update the information of the CI
        /// </summary>
        /// <param name="item">The CI to update</param>
        /// <param name="projectId">Identifier Project</param>
        /// <returns>The updated CI</returns>
        CIInfo Update(CIInfo item, int? projectId = null);

        /// <summary>
        /// Delete a CI
        /// </summary>
        /// <param name="ciId">Identifier CI</param>
        /// <param name="projectId">Identifier Project</param>
        void Delete(int ciId, int? projectId = null);

        /// <summary>
        /// create condition items in a line base
        /// </summary>
        /// <param name="id">base line id</param>
        /// <returns>set date CI  in a line base</returns>
        CIInfo ReOpen(int id);

        /// <summary>
        /// Obtain the list of CIs registered in the repository
        /// </summary>
        /// <param name="projectId">ID of the project of current jurisdiction</param>
        /// <param name="folderId">ID of the folder of current jurisdiction</param>
        /// <param name="categoryId">ID of the catgory of current jurisdiction</param>
        /// <param name="type">Type of current jurisdiction</param>
        /// <param name="pageinfo">The pagination information</param>
        /// <param name="repository">Repository to use for retrieve the information</param>
        /// <returns>The list of CIs registered</returns>
        List<CIInfo> List(int? projectId = null, int? folderId = null, int? categoryId = null, RenlazaType? type = null, PageInfo pageinfo = null, RepositoryType repository = RepositoryType.Jurisdiction);

        /// <summary>
        /// Obtain the CSV file with the list of CIs registered in the repository
        /// </summary>
        /// <param name="output">CSV file with the list of CIs registered in the repository</param>
        /// <param name="projectId">ID of the project of current jurisdiction</param>
        /// <param name="folderId">ID of the folder of current jurisdiction</param>
        /// <param name="categoryId">ID of the catgory of current jurisdiction</param>
        /// <param name="type">Type of current jurisdiction</param>
        /// <param name="pageinfo">The pagination information</param>
        /// <param name="repository">Repository to use for retrieve the information</param>
        void ListExport(Stream output, int? projectId = null, int? folderId = null, int? categoryId = null, RenlazaType? type = null, PageInfo pageinfo = null, RepositoryType repository = RepositoryType.Jurisdiction);

        /// <summary>
        /// Obtain the list of CIs registered in the repository
        /// </summary>
        /// <param name="projectIds">IDs of the projects of current jurisdiction</param>
        /// <param name="folderIds">IDs of the folders of current jurisdiction</param>
        /// <param name="categoryIds">IDs of the catgories of current jurisdiction</param>
        /// <param name="types">Types of current jurisdiction</param>
        /// <param name="pageinfo">The pagination information</param>
        /// <param name="repository">Repository to use for retrieve the information</param>
        /// <returns>The list of CIs registered</returns>
        List<CIInfo> List(int[] projectIds = null, int[] folderIds = null, int[] categoryIds = null, RenlazaType[] types = null, PageInfo pageinfo = null, RepositoryType repository = RepositoryType.Jurisdiction);

        /// <summary>
        /// search CI
        /// </summary>
        /// <param name="text">Text to search</param>
        /// <param name="projectId">ID of the project of current jurisdiction</param>
        /// <param name="folderId">ID of the folder of current jurisdiction</param>
        /// <param name="categoryId">ID of the catgory of current jurisdiction</param>
        /// <param name="type">Type of current jurisdiction</param>
        /// <param name="pageinfo">The pagination information</param>
        /// <param name="repository">Repository to use for retrieve the information</param>
        /// <returns>The list of CIs accoding to parameters</returns>
        List<CIInfo> Search(string text, int? projectId = null, int? folderId = null, int? categoryId = null, RenlazaType? type = null, PageInfo pageinfo = null, RepositoryType repository = RepositoryType.Jurisdiction);

        /// <summary>
        /// Search for CIs registered in the repository and print to CSV
        /// </summary>
        /// <param name="output">The CSV with CIs</param>
        /// <param name="text">Text to search</param>
        /// <param name="projectId">ID of the project of current jurisdiction</param>
        /// <param name="folderId">ID of the folder of current jurisdiction</param>
        /// <param name="categoryId">ID of the catgory of current jurisdiction</param>
        /// <param name="type">Type of current jurisdiction</param>
        /// <param name="pageinfo">The pagination information</param>
        /// <param name="repository">Repository to use for retrieve the information</param>
        void SearchExport(Stream output, string text, int? projectId = null, int? folderId = null, int? categoryId = null, RenlazaType? type = null, PageInfo pageinfo = null, RepositoryType repository = RepositoryType.Jurisdiction);

        /// <summary>
        /// Search for CIs registered in the repository
        /// </summary>
        /// <param name="text">Text to search</param>
        /// <param name="projectIds">IDs of the projects of current jurisdiction</param>
        /// <param name="folderIds">IDs of the folders of current jurisdiction</param>
        /// <param name="categoryIds">IDs of the catgories of current jurisdiction</param>
        /// <param name="types">Types of current jurisdiction</param>
        /// <param name="pageinfo">The pagination information</param>
        /// <param name="repository">Repository to use for retrieve the information</param>
        /// <returns>The list of CIs found</returns>
        List<CIInfo> Search(string text, int[] projectIds = null, int[] folderIds = null, int[] categoryIds = null, RenlazaType[] types = null, PageInfo pageinfo = null, RepositoryType repository = RepositoryType.Jurisdiction);

        /// <summary>
        /// Search for CIs registered in the repository
        /// </summary>
        /// <param name="lstItem">List of fields to search</param>
        /// <param name="projectId">ID of the project of current jurisdiction</param>
        /// <param name="folderId">ID of the folder of current jurisdiction</param>
        /// <param name="categoryId">ID of the catgory of current jurisdiction</param>
        /// <param name="type">Type of current jurisdiction</param>
        /// <param name="pageinfo">The pagination information</param>
        /// <param name="repository">Repository to use for retrieve the information</param>
        /// <returns>The list of CIs registered in the repository</returns>
        List<CIInfo> Search(List<SearchCondition> lstItem, int? projectId = null, int? folderId = null, int? categoryId = null, RenlazaType? type = null, PageInfo pageinfo = null, RepositoryType repository = RepositoryType.Jurisdiction);

        /// <summary>
        /// Search for CIs registered in the repository
        /// </summary>
        /// <param name="lstItem">List of fields to search</param>
        /// <param name="projectIds">IDs of the projects of current jurisdiction</param>
        /// <param name="folderIds">IDs of the folders of current jurisdiction</param>
        /// <param name="categoryIds">IDs of the catgories of current jurisdiction</param>
        /// <param name="types">Types of current jurisdiction</param>
        /// <param name="pageinfo">The pagination information</param>
        /// <param name="repository">Repository to use for retrieve the information</param>
        /// <returns>The list of CIs registered in the repository</returns>
        List<CIInfo> Search(List<SearchCondition> lstItem, int[] projectIds = null, int[] folderIds = null, int[] categoryIds = null, RenlazaType[] types = null, PageInfo pageinfo = null, RepositoryType repository = RepositoryType.Jurisdiction);

        /// <summary>
        /// Obtain the list of CIs registered in the repository
        /// </summary>
        /// <param name="projectId">Identifier Project</param>
        /// <returns>The list of CIs registered</returns>
        List<CIInfo> ListbyProject(int projectId);

        /// <summary>
        /// Obtain the list of CIs registered in the repository
        /// </summary>
        /// <param name="folderId">Identifier Folder</param>
        /// <returns>The list of CIs registered</returns>
        List<CIInfo> ListbyFolder(int folderId);

        /// <summary>
        /// Obtain the list of support type CIs registered in the repository
        /// </summary>
        /// <param name="supportId">The identifier of support</param>
        /// <returns>The list of support type CIs registered in the repository</returns>
        List<CIInfo> ListbySupport(int supportId);

        /// <summary>
        /// Obtain the list of service type CIs registered in the repository
        /// </summary>
        /// <param name="serviceId">The identifier of service</param>
        /// <param name="repository">Current repository</param>
        /// <returns>The list of service type CIs registered in the repository</returns>
        List<CIInfo> ListbyService(int serviceId, RepositoryType repository = RepositoryType.Jurisdiction);

        /// <summary>
        /// Obtain the list of service type CIs registered in the repository
        /// </summary>
        /// <param name="auditId">The identifier of service</param>
        /// <param name="targetType">Type jurisdiction of object error</param>
        /// <returns>The list of service type CIs registered in the repository</returns>
        List<CIInfo> ListbyAudit(int auditId, RenlazaType targetType);

        /// <summary>
        /// Recover a responsible list of a configuration item
        /// <param name="userId">The identifier of the responsible user of a configuration item.</param>
        /// <param name="projectId">The project identifier</param>
        /// </summary>
        List<CIInfo> ListByUserResponsible(int userId, int projectId);

        /// <summary>
        /// Obtain the list of CIs filtered by user and project refered
        /// </summary>
        /// <param name="userId">Identifier of user</param>
        /// <param name="projectId">Identifier of project</param>
        /// <returns>The list of CIs filtered by user and project</returns>
        List<CIInfo> ListbyUser(int userId, int projectId);

        /// <summary>
        /// Obtain the list of child type CIs registered in the repository
        /// </summary>
        /// <param name="ciId">The identifier of parent</param>
        /// <param name="relationTypeId">Type of relation</param>
        /// <param name="repository">Current repository</param>
        /// <returns>The list of child type CIs registered in the repository</returns>
        List<CIInfo> ListbyParent(int ciId, int relationTypeId, RepositoryType repository = RepositoryType.Jurisdiction);

        /// <summary>
        /// Obtain the list of parent type CIs registered in the repository
        /// </summary>
        /// <param name="ciId">The identifier of child</param>
        /// <param name="relationTypeId">Type of relation</param>
        /// <param name="repository">Current repository</param>
        /// <returns>The list of parent type CIs registered in the repository</returns>
        List<CIInfo> ListbyChild(int ciId, int relationTypeId, RepositoryType repository = RepositoryType.Jurisdiction);

        /// <summary>
        /// Obtain the list of child type CIs based on rules registered in the repository
        /// </summary>
        /// <param name="ciId">The identifier of child</param>
        /// <param name="relationTypeId">Type of relation</param>
        /// <returns>The list of child type CIs registered in the repository</returns>
        List<CIInfo> ListbyParentRules(int ciId, int relationTypeId);

        /// <summary>
        /// Obtain the list of parent type CIs based on rules registered in the repository
        /// </summary>
        /// <param name="ciId">The identifier of parent</param>
        /// <param name="relationTypeId">Type of relation</param>
        /// <returns>The list of parent type CIs registered in the repository</returns>
        List<CIInfo> ListbyChildRules(int ciId, int relationTypeId);

        /// <summary>
        /// Obtain the list of CI by Baseline
        /// </summary>
        /// <param name="baseLineId">The identifier of Baseline</param>
        /// <param name="relationTypeId">Type of relation</param>
        /// <returns>The list of parent type CIs registered in the repository</returns>
        List<CIInfo> ListbyBaseLine(int baseLineId, int relationTypeId);

        /// <summary>
        /// Obtain the list of CIs related to the WI item
        /// </summary>
        /// <param name="itemId">The identifier of item</param>
        /// <param name="relationTypeId">Identifier of Relation Type</param>
        /// <param name="repository">Current repository</param>
        /// <returns>The list of CIs related to the WI item</returns>
        List<CIInfo> ListbyItem(int itemId, int relationTypeId, RepositoryType repository = RepositoryType.Jurisdiction);

        /// <summary>
        /// Obtain the list of CIs related to the WI item
        /// </summary>
        /// <param name="itemId">The identifier of item</param>
        /// <param name="relationTypeId">Identifier of Relation Type</param>
        /// <returns>The list of CIs related to the WI item</returns>
        List<CIInfo> ListbyItemRules(int itemId, int relationTypeId);

        /// <summary>
        /// Obtain the list of CIs related to the WE event
        /// </summary>
        /// <param name="eventId">The identifier of event</param>
        /// <param name="relationTypeId">Identifier of Relation Type</param>
        /// <param name="repository">Current repository</param>
        /// <returns>The list of CIs related to the WE event</returns>
        List<CIInfo> ListbyEvent(int eventId, int relationTypeId, RepositoryType repository = RepositoryType.Jurisdiction);

        /// <summary>
        /// Obtain the list of CIs related to the WM article
        /// </summary>
        /// <param name="articleId">The identifier of article</param>
        /// <param name="relationTypeId">Identifier of Relation Type</param>
        /// <param name="repository">Current repository</param>
        /// <returns>The list of CIs related to the WM article</returns>
        List<CIInfo> ListbyArticle(int articleId, int relationTypeId, RepositoryType repository = RepositoryType.Jurisdiction);

        /// <summary>
        /// Obtain the list of CIs related to the WM article
        /// </summary>
        /// <param name="articleId">The identifier of article</param>
        /// <param name="relationTypeId">Identifier of Relation Type</param>
        /// <returns>The list of CIs related to the WM article</returns>
        List<CIInfo> ListbyArticleRules(int articleId, int relationTypeId);

        /// <summary>
        /// Search CI for user
        /// </summary>
        /// <param name="lstItem"> Item list with filter CI</param>
        /// <param name="projectId">project ID</param>
        /// <param name="userId">User ID</param>
        /// <param name="min">initial value </param>
        /// <param name="max">Maximum value</param>
        /// <returns>List CI</returns>
        List<CIInfo> ListSearchByUser(List<SearchCondition> lstItem, int projectId, int userId, ref int min, int max);

        /// <summary>
        /// Search CI for company
        /// </summary>
        /// <param name="lstItem"> Item list with filter CI</param>
        /// <param name="projectId">project ID</param>
        /// <param name="companyId">company ID</param>
        /// <param name="min">initial value</param>
        /// <param name="max">Maximum value</param>
        /// <returns>List CI</returns>
        List<CIInfo> ListSearchByCompany(List<SearchCondition> lstItem, int projectId, int companyId, ref int min, int max);

        /// <summary>
        /// Search for CIs registered of support in the repository
        /// </summary>
        /// <param name="filter">mode search</param>
        /// <param name="projectId">ID of the project of current jurisdiction</param>
        /// <param name="supportId">Identifier support</param>
        /// <returns>The list of CIs registered in the repository</returns>
        List<CIInfo> SearchnoSupport(string filter, int projectId, int supportId);

        /// <summary>
        /// Search for CIs registered of Service in the repository
        /// </summary>
        /// <param name="filter">mode search</param>
        /// <param name="projectId">ID of the project of current jurisdiction</param>
        /// <param name="serviceId">Service ID</param>
        /// <returns>The list of CIs registered in the repository</returns>
        List<CIInfo> SearchnoService(string filter, int projectId, int serviceId);

        /// <summary>
        /// Search for CIs registered of jurisdiction in the repository
        /// </summary>
        /// <param name="filter">mode search</param>
        /// <param name="projectId">ID of the project of current jurisdiction</param>
        /// <param name="type">Type of current jurisdiction</param>
        /// <returns>The list of CIs registered in the repository</returns>
        List<CIInfo> SearchnoProject(string filter, int projectId, RenlazaType type);

        /// <summary>
        /// Search for CIs registered of Jerarquic in the repository
        /// </summary>
        /// <param name="filter">mode search</param>
        /// <param name="projectId">ID of the project of current jurisdiction</param>
        /// <param name="folderId">Jerarquic ID </param>
        /// <param name="targetType">Jurisdiction type</param>
        /// <returns>The list of CIs registered in the repository</returns>
        List<CIInfo> SearchnoFolder(string filter, int projectId, int folderId, RenlazaType targetType);

        /// <summary>
        /// Search for CIs registered of parent in the repository
        /// </summary>
        /// <param name="filter">mode search</param>
        /// <param name="projectId">ID of the project of current jurisdiction</param>
        /// <param name="ciId">CI ID</param>
        /// <param name="relationId">Relacion ID</param>
        /// <param name="targetType">Jurisdiction type</param>
        /// <returns>The list of CIs registered in the repository</returns>
        List<CIInfo> SearchnoParent(string filter, int projectId, int ciId, int relationId, RenlazaType targetType);

        /// <summary>
        /// Search for CIs registered of child in the repository
        /// </summary>
        /// <param name="filter">mode search</param>
        /// <param name="projectId">ID of the project of current jurisdiction</param>
        /// <param name="childId">child ID</param>
        /// <param name="relationId">Relationship ID</param>
        /// <param name="targetType">Jurisdiction type</param>
        /// <returns>The list of CIs registered in the repository</returns>
        List<CIInfo> SearchnoChild(string filter, int projectId, int childId, int relationId, RenlazaType targetType);

        /// <summary>
        /// Search for CIs registered of item in the repository
        /// </summary>
        /// <param name="filter">mode search</param>
        /// <param name="projectId">ID of the project of current jurisdiction</param>
        /// <param name="itemId">item ID</param>
        /// <param name="relationId">Relationship ID</param>
        /// <param name="targetType">Jurisdiction type</param>
        /// <returns>The list of CIs registered in the repository</returns>
        List<CIInfo> SearchnoItem(string filter, int projectId, int itemId, int relationId, RenlazaType targetType);

        /// <summary>
        /// Search for CIs registered of event in the repository
        /// </summary>
        /// <param name="filter">mode search</param>
        /// <param name="projectId">ID of the project of current jurisdiction</param>
        /// <param name="eventId">Event ID</param>
        /// <param name="relationId">Relationship ID</param>
        /// <param name="targetType">Jurisdiction type</param>
        /// <returns>The list of CIs registered in the repository</returns>
        List<CIInfo> SearchnoEvent(string filter, int projectId, int eventId, int relationId, RenlazaType targetType);

        /// <summary>
        /// Search for CIs registered of audit in the repository
        /// </summary>
        /// <param name="filter">mode search</param>
        /// <param name="projectId">ID of the project of current jurisdiction</param>
        /// <param name="auditId">audit ID</param>
        /// <param name="targetType">Jurisdiction type</param>
        /// <returns>The list of CIs registered in the repository</returns>
        List<CIInfo> SearchnoAudit(string filter, int projectId, int auditId, RenlazaType targetType);

        /// <summary>
        /// Search for CIs registered of article in the repository
        /// </summary>
        /// <param name="filter">mode search</param>
        /// <param name="projectId">ID of the project of current jurisdiction</param>
        /// <param name="articleId">article ID</param>
        /// <param name="relationId">Relationship ID</param>
        /// <param name="targetType">Jurisdiction type</param>
        /// <returns>The list of CIs registered in the repository</returns>
        List<CIInfo> SearchnoArticle(string filter, int projectId, int articleId, int relationId, RenlazaType targetType);

        /// <summary>
        /// Obtain CI for baselined
        /// </summary>
        /// <param name="baseLineId">The baselined</param>
        /// <param name="ciId">The CI</param>
        /// <returns>The CI</returns>
        CIInfo GetbyBaseLine(int baseLineId, int ciId);

        /// <summary>
        /// How many CI are active in the system
        /// </summary>
        /// <param name="IdCategory">The category ID</param>
        /// <param name="IdGrouping">The grouping ID</param>
        /// <param name="IdProfile">The profile ID</param>
        /// <param name="IdProject">the project ID</param>
        /// <param name="IdUser">the user ID</param>
        /// <returns>How many CI are active in the system</returns>
        int GetItemsActive(int? IdCategory, int? IdGrouping, int? IdProfile, int? IdProject, int? IdUser);

        /// <summary>
        /// Relate two CI in the repository
        /// </summary>
        /// <param name="parentId">Identifier CI Parent</param>
        /// <param name="childId">Identifier CI Child</param>
        /// <param name="relationId">Identifier Relation</param>
        void AddCI(int parentId, int childId, int relationId);

        /// <summary>
        /// Unrelate two CI in the repository
        /// </summary>
        /// <param name="parentId">Identifier CI Parent</param>
        /// <param name="childId">Identifier CI Child</param>
        /// <param name="relationId">Identifier Relation</param>
        void DeleteCI(int parentId, int childId, int relationId);

        /// <summary>
        /// Relate an ASMSItem and an CI in the repository
        /// </summary>
        /// <param name="itemId">Identifier ASMSItem</param>
        /// <param name="ciId">Identifier CI</param>
        /// <param name="relationId">Identifier Relation</param>
        void AddItem(int itemId, int ciId, int relationId);

        /// <summary>
        /// Unrelate an ASMSItem and an CI in the repository
        /// </summary>
        /// <param name="itemId">Identifier ASMSItem</param>
        /// <param name="ciId">Identifier CI</param>
        /// <param name="relationId">Identifier Relation</param>
        void DeleteItem(int itemId, int ciId, int relationId);

        /// <summary>
        /// Relate an ASMSEvent and an CI in the repository
        /// </summary>
        /// <param name="eventId">Identifier ASMSEvent</param>
        /// <param name="ciId">Identifier CI</param>
        /// <param name="relationId">Identifier Relation</param>
        void AddEvent(int eventId, int ciId, int relationId);

        /// <summary>
        /// Unrelate an ASMSEvent and an CI in the repository
        /// </summary>
        /// <param name="eventId">Identifier ASMSEvent</param>
        /// <param name="ciId">Identifier CI</param>
        /// <param name="relationId">Identifier Relation</param>
        void DeleteEvent(int eventId, int ciId, int relationId);

        /// <summary>
        /// Delete an ASMSEvent and an CI in the repository
        /// </summary>
        /// <param name="ciId">Identifier CI</param>
        /// <param name="auditId">Identifier Audit</param>
        void DeleteAudit(int ciId, int auditId);

        /// <summary>
        /// Relate an ASMSEvent and an CI in the repository
        /// </summary>
        /// <param name="articleId">Identifier ASMSEvent</param>
        /// <param name="ciId">Identifier CI</param>
        /// <param name="relationId">Identifier Relation</param>
        void AddArticle(int articleId, int ciId, int relationId);

        /// <summary>
        /// Unrelate an ASMSEvent and an CI in the repository
        /// </summary>
        /// <param name="articleId">Identifier ASMSEvent</param>
        /// <param name="ciId">Identifier CI</param>
        /// <param name="relationId">Identifier Relation</param>
        void DeleteArticle(int articleId, int ciId, int relationId);

        /// <summary>
        /// Relate an CI and an Support in the repository
        /// </summary>
        /// <param name="ciId">Identifier CI</param>
        /// <param name="supportId">Identifier Support</param>
        void AddSupport(int ciId, int supportId);

        /// <summary>
        /// Relate an CI and an Service in the repository
        /// </summary>
        /// <param name="ciId">Identifier CI</param>
        /// <param name="serviceId">Identifier Service</param>
        void AddService(int ciId, int serviceId);

        /// <summary>
        /// Relate an CI and an Audit in the repository
        /// </summary>
        /// <param name="ciId">Identifier CI</param>
        /// <param name="auditId">Identifier Audit 0</param>
        void AddAudit(int ciId, int auditId);

        /// <summary>
        /// Unrelate an CI and an Support in the repository
        /// </summary>
        /// <param name="ciId">Identifier CI</param>
        /// <param name="supportId">Identifier Support</param>
        void DeleteSupport(int ciId, int supportId);

        /// <summary>
        /// Unrelate an CI and an Service in the repository
        /// </summary>
        /// <param name="ciId">Identifier CI</param>
        /// <param name="serviceId">Identifier Service</param>
        void DeleteService(int ciId, int serviceId);

        /// <summary>
        /// Relate an CI and an Project in the repository
        /// </summary>
        /// <param name="ciId">Identifier CI</param>
        /// <param name="projectId">Identifier Project</param>
        void AddProject(int ciId, int projectId);

        /// <summary>
        /// Unrelate an CI and an Project in the repository
        /// </summary>
        /// <param name="ciId">Identifier CI</param>
        /// <param name="projectId">Identifier Project</param>
        void DeleteProject(int ciId, int projectId);

        /// <summary>
        /// Relate an CI and an Folder in the repository
        /// </summary>
        /// <param name="folderId">Identifier Folder</param>
        /// <param name="ciId">Identifier CI</param>
        void AddFolder(int folderId, int ciId);

        /// <summary>
        /// Unrelate an CI and an Folder in the repository
        /// </summary>
        /// <param name="folderId">Identifier Folder</param>
        /// <param name="ciId">Identifier CI</param>
        void DeleteFolder(int folderId, int ciId);

        /// <summary>
        /// method that reactivate an Items and returns state
        /// </summary>
        /// <param name="id">Export identifier</param>
        /// <param name="citotal">itemTotal es el select que me da un valor grande en un id en la que op2 trae también la fila con baselineId en null o 0 </param>
        /// <returns>retorna state si encontro o no los datos y si realizo o no la accion </returns>
        bool Reactivate(int id, int citotal);

        /// <summary>
        /// Relate an CI and an User in the repository
        /// </summary>
        /// <param name="userId">Identifier User</param>
        /// <param name="ciId">Identifier CI</param>
        void AddUser(int userId, int ciId);

        /// <summary>
        /// Unrelate an CI and an User in the repository
        /// </summary>
        /// <param name="userId">Identifier User</param>
        /// <param name="ciId">Identifier CI</param>
        void DeleteUser(int userId, int ciId);

        /// <summary>
        /// Get related items to the identifiers of CIs including the CIs parameterizeds
        /// </summary>
        /// <param name="ciIds">The list of identifier of CIs</param>
        /// <param name="relationTypeIds">The list of identifier of the relation</param>
        /// <param name="repository">Current repository</param>
        /// <returns>The list of ASMSItems related to the identifier of CIs</returns>
        List<CIInfo> ListGraphItems(int[] ciIds, int[] relationTypeIds, RepositoryType repository = RepositoryType.Jurisdiction);

        /// <summary>
        /// Get related relations to the identifiers of CIs including the CIs parameterizeds
        /// </summary>
        /// <param name="ciIds">The list of identifier of CIs</param>
        /// <param name="relationTypeIds">The list of identifier of the relation</param>
        /// <param name="repository">Current repository</param>
        /// <returns>The list of ASMSItems related to the identifier of Cof CIRelationInfo</returns>
        List<CIRelationInfo> ListGraphRelations(int[] ciIds, int[] relationTypeIds, RepositoryType repository = RepositoryType.Jurisdiction);

        /// <summary>
        /// The CI has at least one audit record?
        /// </summary>
        /// <param name="ciId">The CI identifier</param>
        /// <returns>True:Yes the CI has at least one audit record / False: No the CI has not audit records</returns>
        bool hasAudit(int ciId);

        /// <summary>
        /// Import of CIs from a file
        /// </summary>
        /// <param name="input">The file</param>
        /// <param name="projectId">The project ID, if this parameter is null the operation is with the global jurisdiction</param>
        /// <remarks>Formato de archivo:CI|Carpeta|Responsable|IP|Software|Hardware|Procesador|Sistema|Memoria|Ubicacion|Nombre</remarks>
        void Import(Stream input, int? projectId = null);

        /// <summary>
        /// Obtain the list of CIs parent registered in the repository
        /// </summary>
        /// <param name="ciId">The identifier CI</param>
        /// <param name="type">Type jurisdiction of CI</param>
        /// <param name="repository">Current repository</param>
        /// <returns>The list of CIs parent registered in the repository</returns>
        List<CIInfo> ListbyParent(int ciId, RenlazaType type, RepositoryType repository = RepositoryType.Jurisdiction);

        /// <summary>
        /// Obtain the list of CIs child registered in the repository
        /// </summary>
        /// <param name="ciId">The identifier CI</param>
        /// <param name="type">Type jurisdiction of CI</param>
        /// <param name="repository">Current repository</param>
        /// <returns>The list of CIs child registered in the repository</returns>
        List<CIInfo> ListbyChild(int ciId, RenlazaType type, RepositoryType repository = RepositoryType.Jurisdiction);

        /// <summary>
        /// Obtain the list of CI type related to the WM article
        /// </summary>
        /// <param name="articleId">The identifier of article</param>
        /// <param name="type">Type jurisdiction of CI</param>
        /// <param name="repository">Current repository</param>
        /// <returns>The list of CI type related to the WM article</returns>
        List<CIInfo> ListbyArticle(int articleId, RenlazaType type, RepositoryType repository = RepositoryType.Jurisdiction);

        /// <summary>
        /// Obtain the ASMSItems related to the WI item
        /// </summary>
        /// <param name="itemId">The identifier of item</param>
        /// <param name="type">Type jurisdiction of ASMSItem</param>
        /// <param name="repository">Current repository</param>
        /// <returns>The ASMSItems related to the WI item</returns>
        List<CIInfo> ListbyItem(int itemId, RenlazaType type, RepositoryType repository = RepositoryType.Jurisdiction);

        /// <summary>
        /// Obtain a specific CI by name
        /// </summary>
        /// <param name="type">Type CI</param>
        /// <param name="name">Name CI</param>
        /// <returns>The CI</returns>
        CIInfo GetbyName(RenlazaType type, string name);

        /// <summary>
        /// Obtain the list of responsibles registered in the repository
        /// </summary>
        /// <param name="responsibleId">ID responsable</param>
        /// <param name="projectIds">IDs of the projects of current jurisdiction</param>
        /// <param name="folderIds">IDs of the folders of current jurisdiction</param>
        /// <param name="categoryIds">IDs of the catgories of current jurisdiction</param>
        /// <param name="types">Types of current jurisdiction</param>
        /// <param name="pageinfo">The pagination information</param>
        /// <param name="repository">Repository to use for retrieve the information</param>
        /// <returns>The list of CIs registered</returns>
        List<CIInfo> ListbyResponsible(int responsibleId, int[] projectIds = null, int[] folderIds = null, int[] categoryIds = null, RenlazaType[] types = null, PageInfo pageinfo = null, RepositoryType repository = RepositoryType.Jurisdiction);

        /// <summary>
        /// search CIs by responsibles registered in the repository
        /// </summary>
        /// <param name="text">Text of search</param>
        /// <param name="responsibleId">ID responsable</param>
        /// <param name="projectIds">IDs of the projects of current jurisdiction</param>
        /// <param name="folderIds">IDs of the folders of current jurisdiction</param>
        /// <param name="categoryIds">IDs of the catgories of current jurisdiction</param>
        /// <param name="types">Types of current jurisdiction</param>
        /// <param name="pageinfo">The pagination information</param>
        /// <param name="repository">Repository to use for retrieve the information</param>
        /// <returns>The list of CIs registered</returns>
        List<CIInfo> SearchbyResponsible(string text, int responsibleId, int[] projectIds = null, int[] folderIds = null, int[] categoryIds = null, RenlazaType[] types = null, PageInfo pageinfo = null, RepositoryType repository = RepositoryType.Jurisdiction);

        /// <summary>
        /// Restore a previous state of the CI from a baseline
        /// </summary>
        /// <param name="baseLineCI">The CI</param>
        /// <param name="now">The date when apply the restore</param>
        /// <returns>Return errors if exists or a empty list if all was ok</returns>
        List<HistoryDetailInfo> Restore(CIHistoryInfo baseLineCI, DateTime now);
    }
}
