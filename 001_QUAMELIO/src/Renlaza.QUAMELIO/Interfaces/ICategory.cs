#region

using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using Renlaza.QUAMELIO.Entities;
using Renlaza.ASMS.Entities;

#endregion

namespace Renlaza.QUAMELIO.Interfaces
{
    /// <summary>
    /// Interface from the category
    /// </summary>
    public interface ICategory
    {
        /// <summary>
        /// Gets the complete object of the category
        /// </summary>
        /// <param name="id">Identity of the object</param>
        /// <returns>Category entity</returns>        
        /// <exception cref="InvalidOperationException">category not found</exception> 
        CategoryInfo GetObject(int id);

        /// <summary>
        /// Delete the category and all child categories
        /// </summary>
        /// <param name="categoryId">Identity of the category</param>
        /// <exception cref="InvalidOperationException">category not found</exception>
        /// <exception cref="DataException">category related with some  services</exception>
        /// <exception cref="ArgumentException">category has child categories</exception>
        void Delete(int categoryId);

        /// <summary>
        /// Updates a category
        /// </summary>
        /// <param name="item">Category Entity</param>      
        /// <exception cref="InvalidOperationException">category project not found</exception>
        /// <exception cref="InvalidOperationException">category not found</exception>
        /// <exception cref="ArgumentException">category has a recursive parent</exception>
        void Update(CategoryInfo item);

        /// <summary>
        /// Adds a category
        /// </summary>
        /// <param name="item">Category Entity</param>        
        /// <exception cref="InvalidOperationException">project not found</exception>
        /// <exception cref="InvalidOperationException">parent not found</exception>
        void Add(CategoryInfo item);

        /// <summary>
        /// Lists all the categories of a project.
        /// </summary>
        /// <param name="projectId">Identity of the project</param>
        /// <returns>List of categories</returns>
        List<CategoryInfo> ListbyProject(int projectId);

        /// <summary>
        /// Lists all the categories of a Project and Registry.
        /// </summary>
        /// <param name="projectId">Identity of the project</param>
        /// <param name="typeRecord">Type Of register</param>
        /// <returns>List of categories</returns>
        List<CategoryInfo> ListbyProjectandRegistry(int projectId, RenlazaType typeRecord);

        /// <summary>
        /// List of all categories by project
        /// </summary>
        /// <param name="projectId">Identity of the project</param>
        /// <returns>List of categories</returns>
        List<CategoryInfo> ListAllbyProject(int projectId);

        /// <summary>
        /// List of all categories by project and Registry
        /// </summary>
        /// <param name="projectId">Identity of the project</param>
        /// <param name="typeRecord">Register type</param>
        /// <returns>List of categories</returns>
        List<CategoryInfo> ListAllbyProjectandRegistry(int projectId, RenlazaType typeRecord);

        /// <summary>
        /// List of all categories by project and Registry
        /// </summary>
        /// <param name="projectId">Identity of the project</param>
        /// <param name="onlyActive">Only Active Categories</param>
        /// <param name="typeRecord">Register type</param>
        /// <returns>List of categories</returns>
        List<CategoryInfo> ListAllbyProjectandRegistryExtended(int projectId, bool onlyActive, RenlazaType typeRecord);

        /// <summary>
        /// List of all root categories
        /// </summary>
        /// <param name="projectId">Identity of the project</param>
        /// <returns>List of categories</returns>
        List<CategoryInfo> ListRootbyProject(int projectId);

        /// <summary>
        /// List of root categories by project
        /// </summary>
        /// <param name="projectId">Identity of the project</param>
        /// <param name="clientId">Client Identity</param>
        /// <returns>List of categories</returns>
        List<CategoryInfo> ListRootbyProjectandandClient(int projectId, int clientId);

        /// <summary>
        /// Lists the root categories of a project and Registry.
        /// </summary>
        /// <param name="projectId">Identity of the project</param>
        /// <param name="typeRecord">Register type</param>
        /// <param name="clientId">Client Identity</param>
        /// <returns>List of Categories</returns>
        List<CategoryInfo> ListRootbyProjectandRegistryandClient(int projectId, RenlazaType typeRecord, int clientId);

        /// <summary>
        /// Lists all the root categories of a project.
        /// </summary>
        /// <param name="projectId">Identity of the project</param>
        /// <returns>List of Categories</returns>
        List<CategoryInfo> ListAllRootbyProject(int projectId);

        /// <summary>
        /// Lists the first-level children of a category
        /// </summary>
        /// <param name="id">Parent identity</param>
        /// <returns>List of children of the category</returns>
        List<CategoryInfo> ListChildren(int id);

        /// <summary>
        /// Lists the first-level children of a category
        /// </summary>
        /// <param name="id">Parent identity</param>
        /// <param name="projectId">Identity Project</param>
        /// <returns>List of children of the category</returns>
        List<CategoryInfo> ListChildrenbyProject(int id, int projectId);

        /// <summary>
        /// Lists the first-level children of a category
        /// </summary>
        /// <param name="id">Parent identity</param>
        /// <param name="projectId">Identity Project</param>
        /// <param name="typeRecord">Register Type</param>
        /// <returns>List of children of the category</returns>
        List<CategoryInfo> ListChildrenbyProjectandRegistry(int id, int projectId, RenlazaType typeRecord);

        /// <summary>
        /// Lists the first-level children of a category
        /// </summary>
        /// <param name="id">Parent identity</param>
        /// <param name="projectId">Identity Project</param>
        /// <param name="typeRecord">Register Type</param>
        /// <param name="clientId">Client Identity</param>
        /// <returns>List of children of the category</returns>
        List<CategoryInfo> ListChildrenbyProjectandRegistryandClient(int id, int projectId, RenlazaType typeRecord, int clientId);

        /// <summary>
        /// Lists the first-level children of a category
        /// </summary>
        /// <param name="id">Parent identity</param>
        /// <param name="projectId">Identity Project</param>
        /// <param name="clientId">Client Identity</param>
        /// <returns>List of children of the category</returns>
        List<CategoryInfo> ListChildrenbyProjectandClient(int id, int projectId, int clientId);

        /// <summary>
        /// Lists all children of a category
        /// </summary>
        /// <param name="id">The parent identity</param>
        /// <returns>List of all children of a category</returns>
        List<CategoryInfo> ListAllChildren(int id);

        /// <summary>
        /// Lists the first-level children of a category
        /// </summary>
        /// <param name="id">Parent identity</param>
        /// <param name="projectId">Identity Project</param>
        /// <param name="typeRecord">Register Type</param>
        /// <returns>List of children of the category</returns>
        List<CategoryInfo> ListAllChildrenbyProjectandRegistry(int id, int projectId, RenlazaType typeRecord);

        /// <summary>
        /// Lists all the categories by service
        /// </summary>
        /// <param name="serviceId">Service identity</param>
        /// <param name="closed">Indicates whether it must bring categories with closed service</param>
        /// <returns>List of Categories</returns>        
        List<CategoryInfo> ListbyService(int serviceId, bool closed = false);

        /// <summary>
        /// Lists all the categories by service and Register Type
        /// </summary>
        /// <param name="serviceId">Service identity</param>
        /// <param name="typeRecord">Register Type</param>
        /// <returns>List of Categories</returns>        
        List<CategoryInfo> ListbyServiceandRegistry(int serviceId, RenlazaType typeRecord);

        /// <summary>
        /// Lists all the categories by service
        /// </summary>
        /// <param name="serviceId">Service identity</param>
        /// <param name="closed">Indicates whether it must bring categories with closed service</param>
        /// <returns>List of Categories</returns>        
        List<CategoryInfo> ListAllbyService(int serviceId, bool closed = false);

        /// <summary>
        /// Lists all the categories by service and Register Type
        /// </summary>
        /// <param name="serviceId">Service identity</param>
        /// <param name="typeRecord">Register Type</param>
        /// <returns>List of Categories</returns>        
        List<CategoryInfo> ListAllbyServiceandRegistry(int serviceId, RenlazaType typeRecord);

        /// <summary>
        /// Lists the first-level children of a category
        /// </summary>
        /// <param name="id">Parent identity</param>
        /// <param name="serviceId">Identity Service</param>
        /// <param name="typeRecord">Register Type</param>
        /// <returns>List of children of the category</returns>
        List<CategoryInfo> ListChildrenbyServiceandRegistry(int id, int serviceId, RenlazaType typeRecord);

        /// <summary>
        /// Inserts a new relationship category-type
        /// </summary>
        /// <param name="item">CategoryTypeInfo information</param>       
        /// <exception cref="DuplicateNameException">Service-occurrence-type already exists</exception>
        /// <exception cref="InvalidOperationException">Category not found</exception>
        void AddType(CategoryTypeInfo item);

        /// <summary>
        /// Deletes a category-type relationship
        /// </summary>
        /// <param name="item">CategoryTypeInfo information</param>        
        /// <exception cref="InvalidOperationException">Category type information does not exist</exception>       
        void DeleteType(CategoryTypeInfo item);

        /// <summary>
        /// Gets a specific type of category
        /// </summary>
        /// <param name="categoryId">Identity of the category</param>
        /// <param name="type">Type of item</param>
        /// <returns>Information type category</returns>
        /// <exception cref="InvalidOperationException">category type not found</exception> 
        CategoryTypeInfo GetType(int categoryId, RenlazaType type);

        /// <summary>
        /// Lists all the types of a category
        /// </summary>
        /// <param name="categoryId">Identity of the category</param>
        /// <returns>list of types</returns>
        List<CategoryTypeInfo> ListTypes(int categoryId);

        /// <summary>
        /// Lists all the fields of a category
        /// </summary>
        /// <param name="categoryId">Identity of the category</param>
        /// <returns>list of fields</returns>
        List<CategoryFieldInfo> ListFields(int categoryId);

        /// <summary>
        /// Lists all the times of a category
        /// </summary>
        /// <param name="categoryId">Identity of the category</param>
        /// <returns>list of times</returns>
        List<CategoryTimeInfo> ListTimes(int categoryId);

        /// <summary>
        /// Updates to a category-type relationship
        /// </summary>
        /// <param name="item">Information of CategoryTypeInfo </param>        
        /// <exception cref="InvalidOperationException">Category  type info does not exist</exception>
        void UpdateType(CategoryTypeInfo item);

        /// <summary>
        /// Updates to a category-field relationship
        /// </summary>
        /// <param name="item">Information of CategoryTypeInfo </param>        
        /// <exception cref="InvalidOperationException">Category  field info does not exist</exception>
        void UpdateField(CategoryFieldInfo item);

        /// <summary>
        /// Deletes a category-field relationship
        /// </summary>
        /// <param name="item">CategoryTypeInfo information</param>        
        /// <exception cref="InvalidOperationException">Category field information does not exist</exception>       
        void DeleteField(CategoryFieldInfo item);

        /// <summary>
        /// Inserts a new relationship category-field
        /// </summary>
        /// <param name="item">CategoryFieldInfo information</param>       
        /// <exception cref="DuplicateNameException">category-field already exists</exception>
        /// <exception cref="InvalidOperationException">Category not found</exception>
        void AddField(CategoryFieldInfo item);

        /// <summary>
        /// Deletes a category-time relationship
        /// </summary>
        /// <param name="item">CategoryTimeInfo information</param>        
        /// <exception cref="InvalidOperationException">Category time information does not exist</exception>       
        void DeleteTime(CategoryTimeInfo item);

        /// <summary>
        /// Inserts a new relationship category-time
        /// </summary>
        /// <param name="item">CategoryTimeInfo information</param>       
        /// <exception cref="DuplicateNameException">category-time already exists</exception>
        /// <exception cref="InvalidOperationException">Category not found</exception>
        void AddTime(CategoryTimeInfo item);

        /// <summary>
        /// Updates to a category-time relationship
        /// </summary>
        /// <param name="item">Information of CategoryTimeInfo </param>        
        /// <exception cref="InvalidOperationException">category  time info does not exist</exception>
        void UpdateTime(CategoryTimeInfo item);

        /// <summary>
        /// Delete all the categories-service relationship.
        /// </summary>
        /// <param name="serviceId">Identity of the service</param>
        void DeletebyService(int serviceId);

        /// <summary>
        /// Close all categories associated.
        /// </summary>
        /// <param name="serviceId">Identity of the service<see cref="int"/></param>
        void Close(int serviceId);

        /// <summary>
        /// update the argument ReOpen = true for categories associateds.
        /// </summary>
        /// <param name="itemId">Itemid identity<see cref="int"/></param>
        /// <param name="closedItemId">Itemid clossed</param>
        void ReOpen(int itemId, int closedItemId);

        /// <summary>
        /// Lists all the categories by service and types
        /// </summary>
        /// <param name="serviceId">Service identity</param>
        /// <param name="types">Array of types</param>
        /// <returns>List of categories</returns>
        List<CategoryInfo> ListbyServiceandTypes(int serviceId, RenlazaType[] types);

        /// <summary>
        /// List types for a service 
        /// </summary>
        /// <param name="serviceId">Identity Service</param>
        /// <returns>List of types for a service</returns>
        List<CategoryTypeInfo> ListTypesbyService(int serviceId);

        /// <summary>
        /// Method to Add List of categories with relationship to Service
        /// </summary>
        /// <param name="list"> List of categories</param>
        /// <param name="serviceId">Identity Service</param>
        /// <param name="models"> List of Models</param>
        /// <returns>List of categories</returns>
        List<CategoryInfo> Add(List<CategoryInfo> list, int serviceId, List<CategoryTypeInfo> models = null);

        /// <summary>
        /// To update list of category types
        /// </summary>
        /// <param name="list"> List of category types</param>
        /// <param name="categoryId">Identity Category</param>
        /// <param name="serviceId">Identity Service</param>
        /// <param name="projectId">Identity Project</param>
        void UpdateTypes(List<CategoryTypeInfo> list, int categoryId, int serviceId, int projectId);

        /// <summary>
        /// To update list of category types
        /// </summary>
        /// <param name="list"> List of category types</param>
        /// <param name="orgList">list current types <see cref="List{ServiceTypeInfo}"/></param>
        /// <param name="serviceId">Identity Service</param>
        /// <param name="projectId">Identity Project</param>        
        void UpdateTypes(List<ServiceTypeInfo> list, List<ServiceTypeInfo> orgList, int serviceId, int projectId);

        /// <summary>
        /// To update the list of categories
        /// </summary>
        /// <param name="list">List of fields</param>
        /// <param name="categoryId">Identity Category</param>
        void UpdateFields(List<CategoryFieldInfo> list, int categoryId);

        /// <summary>
        /// To update the list of categories
        /// </summary>
        /// <param name="list">List of times</param>
        /// <param name="categoryId">Identity Category</param>
        void UpdateTimes(List<CategoryTimeInfo> list, int categoryId);

        /// <summary>
        /// To delete types for a Service
        /// </summary>
        /// <param name="serviceId">Identity Service</param>
        /// <param name="type">Type <see cref="RenlazaType"/></param>
        void DeleteTypes(int serviceId, RenlazaType type);

        /// <summary>
        /// Lists all the categories by template
        /// </summary>
        /// <param name="templateId">template identity</param>       
        /// <returns>List of Categories</returns>      
        /// <exception cref="InvalidOperationException">template not found</exception>
        List<CategoryInfo> ListbyTemplate(int templateId);

        /// <summary>
        /// Process to import categories
        /// </summary>
        /// <param name="serviceId"> Service Identity </param>
        /// <param name="input"> stream from file</param>
        /// <exception cref="Exception">Error to read file</exception>
        void ImportCategories(int serviceId, Stream input);
    }
}
