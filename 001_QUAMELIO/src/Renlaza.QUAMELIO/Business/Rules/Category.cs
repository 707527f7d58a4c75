/*
 * Business rules for a tree of categories that belong to services and projects, built on lazily
 * resolved data access objects for open and closed categories and for their type, field and time
 * links, plus folder, template and service modules. Each category carries a dotted Hierarchy path
 * of names from its root, which Add, Update and the bulk copy in Addinternal build from the
 * parent's path. Removing or closing a service's categories works from the leaves upward and
 * clears each category's type, field and time links before the row itself. ReOpen rebuilds closed
 * trees from the top down under a new service. Type links flow from a category down to its
 * descendants and to the service's folders, and each pass through the shared type routine ends by
 * asking the service module to update profiles.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Dynamic;
using System.Security.Permissions;
using System.IO;
using System.Xml.Serialization;
using Renlaza.ASMS.Exceptions;
using Renlaza.ASMS.Entities;
using Renlaza.Common.Util;
using Renlaza.QUAMELIO.Entities;
using Renlaza.QUAMELIO.Data.Access;
using Renlaza.QUAMELIO.Data.Context;

namespace Renlaza.QUAMELIO.Business.Rules
{
    /// <summary>
    /// Manage Category for elements of type category
    /// </summary>
    public class Category : Interfaces.ICategory, Renlaza.ASMS.Interfaces.ISearchable
    {
        /// <summary>
        /// Instance of Category Opened Data Access Object
        /// </summary>
        readonly Lazy<CategoryOpenedDAO> lazyModuleOpened;

        /// <summary>
        /// Resolves the open-category store on first read; nearly every read and write of
        /// categories goes through it.
        /// </summary>
        private CategoryOpenedDAO moduleOpened
        {
            get { return lazyModuleOpened.Value; }
        }

        /// <summary>
        /// Closed categories are kept in a separate store: Close copies rows into it and ReOpen
        /// moves them back out.
        /// </summary>
        readonly Lazy<CategoryClosedDAO> lazyModuleClosed;

        private CategoryClosedDAO moduleClosed
        {
            get { return lazyModuleClosed.Value; }
        }

        /// <summary>
        /// Per-category type links, which carry a model and a cost model; the category deletes and
        /// the recursive type propagation below work on this store.
        /// </summary>
        readonly Lazy<CategoryTypeDAO> lazyModuleType;

        private CategoryTypeDAO moduleType
        {
            get { return lazyModuleType.Value; }
        }

        /// <summary>
        /// Per-category field links, matched by FieldId in UpdateFields.
        /// </summary>
        readonly Lazy<CategoryFieldDAO> lazyModuleField;

        private CategoryFieldDAO moduleField
        {
            get { return lazyModuleField.Value; }
        }

        /// <summary>
        /// Per-category time links, matched by TimeId in UpdateTimes.
        /// </summary>
        readonly Lazy<CategoryTimeDAO> lazyModuleTime;

        private CategoryTimeDAO moduleTime
        {
            get { return lazyModuleTime.Value; }
        }

        /// <summary>
        /// Used only by the shared private UpdateTypes, to add a type to or remove it from every
        /// folder of a service.
        /// </summary>
        readonly Lazy<Renlaza.ASMS.Interfaces.IFolders> lazyModuleFolders;

        private Renlaza.ASMS.Interfaces.IFolders moduleFolders
        {
            get { return lazyModuleFolders.Value; }
        }

        /// <summary>
        /// Used only by ListbyTemplate, which reads a stored template as a serialized ServiceInfo.
        /// </summary>
        readonly Lazy<Renlaza.ASMS.Interfaces.ITemplates> lazyModuleTemplates;

        private Renlaza.ASMS.Interfaces.ITemplates moduleTemplates
        {
            get { return lazyModuleTemplates.Value; }
        }

        /// <summary>
        /// Supplies the service lists used to group categories under service nodes, and the profile
        /// refresh that ends each type update.
        /// </summary>
        readonly Lazy<Interfaces.IService> lazyModuleService;

        private Interfaces.IService moduleService
        {
            get { return lazyModuleService.Value; }
        }

        /// <summary>
        /// Gives the database transaction that Delete, Update, Add and ImportCategories wrap their
        /// writes in.
        /// </summary>
        readonly QUAMELIOContext context;

        /// <summary>
        /// Crea una nueva instancia de tipo Category.
        /// </summary>
        /// <param name="_context">Instsnce of Database Context</param>
        /// <param name="_lazyModuleOpened">Library's Item's Class for Category</param>
        /// <param name="_lazyModuleFolders">Library's Item's Class for Folder</param>
        /// <param name="_lazyModuleType">Library's Item's Class for TypeService</param>
        /// <param name="_lazyModuleTemplates">Library's Item's Class for template</param>
        public Category(QUAMELIOContext _context, Lazy<CategoryOpenedDAO> _lazyModuleOpened, Lazy<CategoryClosedDAO> _lazyModuleClosed, Lazy<CategoryTypeDAO> _lazyModuleType, Lazy<CategoryFieldDAO> _lazyModuleField, Lazy<CategoryTimeDAO> _lazyModuleTime, Lazy<Renlaza.ASMS.Interfaces.IFolders> _lazyModuleFolders, Lazy<Renlaza.ASMS.Interfaces.ITemplates> _lazyModuleTemplates, Lazy<Interfaces.IService> _lazyModuleService)
        {
            // The constructor only stores the lazy wrappers and reads no Value, so any store the
            // caller has not yet created is built on its first use.
            context = _context;
            lazyModuleOpened = _lazyModuleOpened;
            lazyModuleClosed = _lazyModuleClosed;
            lazyModuleType = _lazyModuleType;
            lazyModuleField = _lazyModuleField;
            lazyModuleTime = _lazyModuleTime;
            lazyModuleFolders = _lazyModuleFolders;
            lazyModuleTemplates = _lazyModuleTemplates;
            lazyModuleService = _lazyModuleService;
        }

        /// <summary>
        /// Retrieves a category based on id.
        /// </summary>
        /// <param name="id">Identifier Category</param>
        /// <returns>instance of class Category</returns>
        [ExceptionCallHandler]
        [PrincipalPermission(SecurityAction.Demand, Role = "Categorys.GetObject")]
        public CategoryInfo GetObject(int id)
        {
            // A null result from the store is returned as it is.
            var category = moduleOpened.GetObject(id);
            if (category != null)
            {
                // A row with no stored path gets its own Name as its path, which is the same path
                // Add gives a root category.
                if (category.Hierarchy == null)
                    category.Hierarchy = category.Name;
            }
            return category;
        }

        [ExceptionCallHandler]
        public List<CategoryInfo> ListbyProject(int projectId)
        {
            // The true flag sits where ListAllbyProjectandRegistryExtended passes onlyActive, so
            // this returns active categories only; the ListAll variants pass false and also
            // include inactive ones.
            return moduleOpened.ListbyProject(projectId, true).Select(x => (CategoryInfo)x).ToList();
        }

        /// <summary>
        /// Builds flat id and parent pairs for a search list. For services, the project's active
        /// categories are used as they are. For other types, the model's categories are grouped
        /// under one added node per service whose id is the negated service id, so a tree can be
        /// built from ParentId alone.
        /// </summary>
        [ExceptionCallHandler]
        public List<SearchValue> ListSearchValues(string filter, int projectId, int modelId, RenlazaType type, string searchType)
        {
            var res = new List<SearchValue>();
            List<CategoryInfo> categories = new List<CategoryInfo>();
            // Service searches get no service nodes, because the categories already belong to the
            // services being searched.
            if (type == RenlazaType.Service)
                categories = moduleOpened.ListbyProject(projectId, true).Select(x => (CategoryInfo)x).ToList();
            else
            {
                categories = moduleOpened.ListbyModel(projectId, modelId, true, type).Select(x => (CategoryInfo)x).ToList();
                // Services of the project for this type; a root category whose service is not in
                // this list stays a root.
                var services = moduleService.List(projectId, type);
                List<ServiceInfo> seleccionados = new List<ServiceInfo>();
                // The cast expects the store to return CategoryOpenedInfo objects, and setting
                // ParentId changes the list entries themselves.
                foreach (var category in categories.Cast<CategoryOpenedInfo>())
                {
                    // Only roots are regrouped: a root of service 12 gets ParentId -12, which
                    // matches the id of the node added for service 12 below.
                    if (!category.ParentId.HasValue)
                    {
                        var service = services.Find(x => x.Id == category.ServiceId);
                        if (service != null)
                        {
                            // A service with several root categories is added only once, so it
                            // gets only one node.
                            if (!seleccionados.Exists(x => x.Id == service.Id))
                                seleccionados.Add(service);
                            category.ParentId = -category.ServiceId;
                        }
                    }
                }
                // Each node is inserted at index 0, so service nodes end up before every real
                // category, in reverse order of first appearance.
                foreach (var service in  seleccionados)
                {
                    CategoryOpenedInfo category = new CategoryOpenedInfo();
                    category.Id = -service.Id;
                    category.Name = service.Name;
                    category.ServiceId = service.Id;
                    category.Hierarchy = service.Name;
                    categories.Insert(0, category);
                }
            }

            foreach (CategoryInfo category in categories)
            {
                SearchValue value = new SearchValue();
                value.Name = category.Name;
                value.Id = category.Id.ToString();
                // Entries with a null ParentId are the top-level entries of the resulting tree.
                value.ParentId = category.ParentId.HasValue ? category.ParentId.ToString() : null;
                res.Add(value);
            }
            return res;
        }

        [ExceptionCallHandler]
        [PrincipalPermission(SecurityAction.Demand, Role = "Categorys.List")]
        public List<CategoryInfo> ListAllbyProject(int projectId)
        {
            // Same query as ListbyProject, but false also returns inactive categories.
            return moduleOpened.ListbyProject(projectId, false).Select(x => (CategoryInfo)x).ToList();
        }

        [ExceptionCallHandler]
        public List<CategoryInfo> ListbyService(int serviceId, bool closed = false)
        {
            // closed picks the store: closed categories come from the closed store and all others
            // from the open one, both with the true flag.
            List<CategoryInfo> list = new List<CategoryInfo>();
            if (closed)
                list = moduleClosed.ListbyService(serviceId, true).Select(x => (CategoryInfo)x).ToList();
            else
                list = moduleOpened.ListbyService(serviceId, true).Select(x => (CategoryInfo)x).ToList();

            return list;
        }

        /// <summary>
        /// Gets all categories
        /// </summary>
        /// <param name="serviceId">service id</param>
        /// <param name="closed">if set to <c>true</c> [closed] to get inactive categories.</param>
        [ExceptionCallHandler]
        public List<CategoryInfo> ListAllbyService(int serviceId, bool closed = false)
        {
            // Same choice of store as ListbyService, but with the false flag that also takes
            // inactive rows.
            List<CategoryInfo> list = new List<CategoryInfo>();
            if (closed)
                list = moduleClosed.ListbyService(serviceId, false).Select(x => (CategoryInfo)x).ToList();
            else
                list = moduleOpened.ListbyService(serviceId, false).Select(x => (CategoryInfo)x).ToList();

            return list;
        }

        [ExceptionCallHandler]
        public List<CategoryInfo> ListbyTemplate(int templateId)
        {
            // Returns the template's categories as a single tree: the template's own name becomes
            // a root with id 0, and every former root is reparented to 0. An empty list is
            // returned if deserialization gives null.
            var result = new List<CategoryInfo>();
            using (var stream = new MemoryStream())
            {
                moduleTemplates.Get(templateId, stream);
                // The template module writes into the stream, so it must be rewound or the
                // deserializer would start reading at its end.
                stream.Position = 0;
                var xmlSerializer = new XmlSerializer(typeof(ServiceInfo));
                var template = (ServiceInfo)xmlSerializer.Deserialize(stream);
                if (template != null)
                {
                    result = template.Categories;
                    // Entries are cast to CategoryOpenedInfo, so the deserialized list is expected
                    // to hold that type.
                    foreach (CategoryOpenedInfo cat in result)
                    {
                        if (!cat.ParentId.HasValue)
                            cat.ParentId = 0;
                    }

                    // Inserted after the reparenting loop, so the template node itself keeps a
                    // null parent and is the only root.
                    result.Insert(0, new CategoryOpenedInfo() { Id = 0, Name = template.Name, ParentId = null });
                }
            }

            return result;
        }

        [ExceptionCallHandler]
        public List<CategoryInfo> ListbyServiceandRegistry(int serviceId, RenlazaType typeRecord)
        {
            // Active categories of the service, limited to one record type.
            return moduleOpened.ListbyService(serviceId, true, typeRecord).Select(x => (CategoryInfo)x).ToList();
        }

        /// <summary>
        /// Gets the categories.
        /// </summary>
        /// <param name="serviceId">The service id.</param>
        /// <param name="types">The types.</param>
        /// <returns>Root categories list.</returns>
        [ExceptionCallHandler]
        public List<CategoryInfo> ListbyServiceandTypes(int serviceId, RenlazaType[] types)
        {
            // Active categories of the service that match any of the given types.
            return moduleOpened.ListbyService(serviceId, true, types).Select(x => (CategoryInfo)x).ToList();
        }

        /// <summary>
        /// Gets all the categories (active and inactive)
        /// </summary>
        /// <param name="serviceId">The service id.</param>
        /// <param name="typeRecord">The registry.</param>
        /// <returns>Root categories list.</returns>
        [ExceptionCallHandler]
        public List<CategoryInfo> ListAllbyServiceandRegistry(int serviceId, RenlazaType typeRecord)
        {
            // Like ListbyServiceandRegistry, but including inactive categories.
            return moduleOpened.ListbyService(serviceId, false, typeRecord).Select(x => (CategoryInfo)x).ToList();
        }

        [ExceptionCallHandler]
        public List<CategoryInfo> ListRootbyProject(int projectId)
        {
            // Active root categories of the project.
            return moduleOpened.ListRootbyProject(projectId, true).Select(x => (CategoryInfo)x).ToList();
        }

        [ExceptionCallHandler]
        public List<CategoryInfo> ListAllRootbyProject(int projectId)
        {
            // Root categories of the project, inactive ones included.
            return moduleOpened.ListRootbyProject(projectId, false).Select(x => (CategoryInfo)x).ToList();
        }

        [ExceptionCallHandler]
        public List<CategoryInfo> ListbyProjectandRegistry(int projectId, RenlazaType typeRecord)
        {
            // Active categories of the project for one record type.
            return moduleOpened.ListbyProject(projectId, true, typeRecord).Select(x => (CategoryInfo)x).ToList();
        }

        /// <summary>
        /// Gets categories where it's a child of the role.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <returns>Root categories list.</returns>
        [ExceptionCallHandler]
        public List<CategoryInfo> ListChildren(int id)
        {
            // Direct children of category id that are active.
            return moduleOpened.ListChildren(id, true).Select(x => (CategoryInfo)x).ToList();
        }

        /// <summary>
        /// Gets categories where it's a child of the role
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <returns>Root categories list.</returns>
        [ExceptionCallHandler]
        public List<CategoryInfo> ListAllChildren(int id)
        {
            // Direct children of category id, inactive ones included.
            return moduleOpened.ListChildren(id, false).Select(x => (CategoryInfo)x).ToList();
        }

        /// <summary>
        /// Gets the categories where it's a child of the role filtered by project.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <param name="projectId">the identifier.</param>
        /// <returns>Root categories list.</returns>
        [ExceptionCallHandler]
        public List<CategoryInfo> ListChildrenbyProject(int id, int projectId)
        {
            // Active children of id, limited to one project.
            return moduleOpened.ListChildrenbyProject(id, projectId, true).Select(x => (CategoryInfo)x).ToList();
        }

        [ExceptionCallHandler]
        public List<CategoryInfo> ListChildrenbyProjectandRegistry(int id, int projectId, RenlazaType typeRecord)
        {
            // Active children of id within the project, limited to one record type.
            return moduleOpened.ListChildrenbyProject(id, projectId, true, typeRecord).Select(x => (CategoryInfo)x).ToList();
        }

        [ExceptionCallHandler]
        public List<CategoryInfo> ListAllbyProjectandRegistry(int projectId, RenlazaType typeRecord)
        {
            // All categories of the project for one record type, inactive ones included.
            return moduleOpened.ListbyProject(projectId, false, typeRecord).Select(x => (CategoryInfo)x).ToList();
        }

        /// <summary>
        /// Lists the extended categories by service.
        /// </summary>
        /// <param name="projectId">Project id.</param>
        /// <param name="onlyActive">if set to <c>true</c> [only active].</param>
        /// <param name="typeRecord">The category's type.</param>
        /// <returns>List of categories.</returns>
        [ExceptionCallHandler]
        public List<CategoryInfo> ListAllbyProjectandRegistryExtended(int projectId, bool onlyActive, RenlazaType typeRecord)
        {
            // Same grouping as ListSearchValues, but each service node gets 1000000000 plus the
            // service id instead of a negated id. For example, service 12 becomes node 1000000012,
            // and its root categories get that ParentId.
            var categories = this.moduleOpened.ListbyProject(projectId, onlyActive, typeRecord);
            // Only roots whose service appears in this list are regrouped; other roots keep a null
            // parent.
            var services = this.moduleService.List(projectId, typeRecord);
            var seleccionados = new List<ServiceInfo>();
            foreach (var category in categories)
            {
                if (!category.ParentId.HasValue)
                {
                    var service = services.Find(x => x.Id == category.ServiceId);
                    if (service != null)
                    {
                        // Each service gets only one node, however many roots point at it.
                        if (!seleccionados.Exists(x => x.Id == service.Id))
                            seleccionados.Add(service);
                        category.ParentId = 1000000000 + category.ServiceId;
                    }
                }
            }
            foreach (var service in seleccionados)
            {
                CategoryOpenedInfo category = new CategoryOpenedInfo();
                category.Id = 1000000000 + service.Id;
                category.Name = service.Name;
                category.ServiceId = service.Id;
                category.Hierarchy = service.Name;
                // Nodes go to the front, ahead of every real category in the returned list.
                categories.Insert(0, category);
            }

            return categories.Select(x => (CategoryInfo)x).ToList();
        }

        /// <summary>
        /// Deletes a category based on id.
        /// </summary>
        /// <param name="cateId">Identifier Category</param>
        [ExceptionCallHandler]
        [PrincipalPermission(SecurityAction.Demand, Role = "Categorys.Delete")]
        public void Delete(int cateId)
        {
            //First Delete Link To Types.
            using (var ctx = context.Database.BeginTransaction())
            {
                // The type, field and time links are removed before the category row, all in one
                // transaction. Any failure rolls back every step and rethrows, so the caller still
                // sees the error.
                try
                {
                    moduleType.DeletebyCategory(cateId);
                    moduleField.DeletebyCategory(cateId);
                    moduleTime.DeletebyCategory(cateId);
                    moduleOpened.Delete(cateId);
                    ctx.Commit();
                }
                catch (Exception)
                {
                    ctx.Rollback();
                    throw;
                }
            }
        }

        /// <summary>
        /// Deletes a service's open categories from the bottom up. Each pass deletes the current
        /// leaves with their type, field and time links, and the loop runs until the leaf query
        /// comes back empty. A parent is deleted only after its children, so a tree three levels
        /// deep takes three passes.
        /// </summary>
        public void DeletebyService(int serviceId)
        {
            var list = moduleOpened.ListLeavesbyService(serviceId);
            while (list.Count > 0)
            {
                foreach (var item in list)
                {
                    moduleType.DeletebyCategory(item.Id.Value);
                    moduleField.DeletebyCategory(item.Id.Value);
                    moduleTime.DeletebyCategory(item.Id.Value);
                    this.moduleOpened.Delete(item);
                }
                // The query must run again because deleting the leaves turns their parents into
                // new leaves.
                list = moduleOpened.ListLeavesbyService(serviceId);
            }
        }

        /// <summary>
        /// Uses the same bottom-up leaf loop as DeletebyService, but each leaf is copied into the
        /// closed store before its open row is deleted. Type, field and time links are dropped, not
        /// carried over into the closed copy.
        /// </summary>
        public void Close(int serviceId)
        {
            var list = moduleOpened.ListLeavesbyService(serviceId);
            while (list.Count > 0)
            {
                foreach (var item in list)
                {
                    moduleType.DeletebyCategory(item.Id.Value);
                    moduleField.DeletebyCategory(item.Id.Value);
                    moduleTime.DeletebyCategory(item.Id.Value);
                    // The closed copy is built from the open item before that item is deleted.
                    moduleClosed.Add(new CategoryClosedInfo(item));
                    moduleOpened.Delete(item);
                }
                list = moduleOpened.ListLeavesbyService(serviceId);
            }
        }

        /// <summary>
        /// Reopens the closed tree of closedItemId under service itemId: each closed root is
        /// rebuilt with no parent, and its descendants follow recursively.
        /// </summary>
        public void ReOpen(int itemId, int closedItemId)
        {
            var list = moduleClosed.ListRootbyService(closedItemId);
            foreach (var item in list)
                ReOpen(itemId, null, item);
        }

        private void ReOpen(int newServiceId, int? newParentId, CategoryClosedInfo item)
        {
            // Works from the parent down: the new open row is added first, so that its Id can be
            // given to the children as their ParentId. The closed row is deleted only after all of
            // its descendants have been reopened.
            var category = new CategoryOpenedInfo(item);
            category.ServiceId = newServiceId;
            category.ParentId = newParentId;
            // The children below read category.Id, so this Add must fill in the generated Id.
            moduleOpened.Add(category);
            // Children are found by the closed row's own id and original service, not by the new
            // service id.
            var list = moduleClosed.ListChildrenbyService(item.Id.Value, item.ServiceId.Value);
            foreach (var child in list)
                ReOpen(newServiceId, category.Id, child);
            moduleClosed.Delete(item);
        }

        /// <summary>
        /// Updates a category based on id.
        /// </summary>
        /// <param name="item">instance of class Category</param>
        [ExceptionCallHandler]
        [PrincipalPermission(SecurityAction.Demand, Role = "Categorys.Update")]
        public void Update(CategoryInfo item)
        {
            // Copies the editable fields onto the stored row inside a transaction. An item with no
            // Id, or one that is not found, changes nothing, but the transaction still commits.
            using (var ctx = context.Database.BeginTransaction())
            {
                try
                {
                    if (item.Id.HasValue)
                    {
                        var originalItem = moduleOpened.GetObject(item.Id.Value);
                        if (originalItem != null)
                        {
                            //If Name change update parent and update hierarchy to all chidren.
                            if (originalItem.Name != item.Name)
                            {
                                // Only the last path segment is replaced. For example, path
                                // 'A.B.Old' renamed to 'New' becomes 'A.B.New'. A root simply
                                // takes its new name as its path.
                                if (item.ParentId.HasValue)
                                {
                                    string[] str = originalItem.Hierarchy.Split('.');
                                    if (str.Length > 0)
                                        str[str.Length - 1] = item.Name;
                                    item.Hierarchy = string.Join(".", str);
                                }
                                else
                                    item.Hierarchy = item.Name;
                                // Children are read with the false flag, so inactive descendants
                                // also get the new prefix.
                                var children = moduleOpened.ListChildren(item.Id.Value, false);
                                foreach (var category in children)
                                    UpdateHierarchy(category, item.Hierarchy);
                            }

                            originalItem.Name = item.Name;
                            // The path copied is the one on the incoming item, so when the name
                            // has not changed, the caller's Hierarchy is stored as it was given.
                            originalItem.Hierarchy = item.Hierarchy;
                            originalItem.ImageIndex = item.ImageIndex;
                            originalItem.ParentId = item.ParentId;
                            originalItem.ServiceId = item.ServiceId;
                            originalItem.StatusId = item.StatusId;

                            moduleOpened.Update(originalItem);
                        }
                    }

                    ctx.Commit();
                }
                catch (Exception)
                {
                    ctx.Rollback();
                    throw;
                }
            }
        }

        /// <summary>
        /// Rebuilds a descendant's path from its parent's new path, depth first. For example,
        /// parent 'A.New' and child 'C' give 'A.New.C', and C's children then get 'A.New.C.' plus
        /// their names. Each node is saved after its own subtree has been handled.
        /// </summary>
        private void UpdateHierarchy(CategoryOpenedInfo item, string parentHierarchy)
        {
            item.Hierarchy = parentHierarchy + "." + item.Name;
            var children = this.moduleOpened.ListChildren(item.Id.Value, false);
            foreach (var category in children)
                UpdateHierarchy(category, item.Hierarchy);
            moduleOpened.Update(item);
        }

        /// <summary>
        /// Adds a category.
        /// </summary>
        /// <param name="item">instance of class Category</param>
        [PrincipalPermission(SecurityAction.Demand, Role = "Categorys.Add")]
        public void Add(CategoryInfo item)
        {
            // A root's path is its name, and a child's path is the parent's path plus '.' plus its
            // name. If the parent id is not found, Hierarchy stays as the caller set it.
            using (var ctx = context.Database.BeginTransaction())
            {
                try
                {
                    if (item.ParentId.HasValue)
                    {
                        var itemFather = moduleOpened.GetObject(item.ParentId.Value);
                        if (itemFather != null)
                            item.Hierarchy = itemFather.Hierarchy + "." + item.Name;
                    }
                    else
                        item.Hierarchy = item.Name;

                    CategoryOpenedInfo category = new CategoryOpenedInfo(item);
                    moduleOpened.Add(category);
                    // The generated Id is copied back onto the caller's item so the caller can use
                    // it after the call.
                    item.Id = category.Id;
                    ctx.Commit();
                }
                catch (Exception)
                {
                    ctx.Rollback();
                    throw;
                }
            }
        }

        public List<CategoryInfo> ListAllChildrenbyProjectandRegistry(int id, int projectId, RenlazaType typeRecord)
        {
            // Children of id within the project for one record type, inactive ones included.
            return moduleOpened.ListChildrenbyProject(id, projectId, false, typeRecord).Select(x => (CategoryInfo)x).ToList();
        }

        /// <summary>
        /// Gets categories by project clients and registry.
        /// </summary>
        /// <param name="projectId">The project id.</param>
        /// <param name="typeRecord">The registry.</param>
        /// <param name="clientId">The client id.</param>
        /// <returns>Root categories list.</returns>
        [ExceptionCallHandler]
        public List<CategoryInfo> ListRootbyProjectandRegistryandClient(int projectId, RenlazaType typeRecord, int clientId)
        {
            // Root categories of the project for one record type, limited to one client.
            return moduleOpened.ListRootbyProjectandRegistryandClient(projectId, typeRecord, clientId).Select(x => (CategoryInfo)x).ToList();
        }

        /// <summary>
        /// Gets categories categories where it's a child of the role filtered by project clients and registry.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <param name="projectId">The project id.</param>
        /// <param name="typeRecord">The registry.</param>
        /// <param name="clientId">The client id.</param>
        /// <returns>Root categories list.</returns>
        [ExceptionCallHandler]
        public List<CategoryInfo> ListChildrenbyProjectandRegistryandClient(int id, int projectId, RenlazaType typeRecord, int clientId)
        {
            // Children of id within the project for one record type, limited to one client.
            return moduleOpened.ListChildrenbyProjectandRegistryandClient(id, projectId, typeRecord, clientId).Select(x => (CategoryInfo)x).ToList();
        }

        /// <summary>
        /// Gets root categories by project clients
        /// </summary>
        /// <param name="projectId">The project id.</param>
        /// <param name="clientId">The client id.</param>
        /// <returns>Root categories list.</returns>
        [ExceptionCallHandler]
        public List<CategoryInfo> ListRootbyProjectandandClient(int projectId, int clientId)
        {
            // Root categories of the project, limited to one client.
            return moduleOpened.ListRootbyProjectandandClient(projectId, clientId).Select(x => (CategoryInfo)x).ToList();
        }

        /// <summary>
        /// Gets categories categories where it's a child of the role filtered by project and clients 
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <param name="projectId">The project id.</param>
        /// <param name="clientId">The client id.</param>
        /// <returns>Root categories list.</returns>
        [ExceptionCallHandler]
        public List<CategoryInfo> ListChildrenbyProjectandClient(int id, int projectId, int clientId)
        {
            // Children of id within the project, limited to one client.
            return moduleOpened.ListChildrenbyProjectandClient(id, projectId, clientId).Select(x => (CategoryInfo)x).ToList();
        }

        [ExceptionCallHandler]
        public List<CategoryInfo> ListChildrenbyServiceandRegistry(int id, int serviceId, RenlazaType typeRecord)
        {
            // Active children of id within the service, limited to one record type.
            return this.moduleOpened.ListChildrenbyService(id, serviceId, true, typeRecord).Select(x => (CategoryInfo)x).ToList();
        }

        /// <summary>
        /// Adds a category Type.
        /// </summary>
        /// <param name="item">instance of class Category</param>
        [ExceptionCallHandler]
        public void AddType(CategoryTypeInfo item)
        {
            // Passes straight to the type store: unlike UpdateTypes, it does not spread the type
            // to child categories or folders, and it does not refresh profiles.
            this.moduleType.Add(item);
        }

        /// <summary>
        /// Deleted a category Type.
        /// </summary>
        /// <param name="item">instance of class Category</param>
        [ExceptionCallHandler]
        public void DeleteType(CategoryTypeInfo item)
        {
            this.moduleType.Delete(item);
        }

        /// <summary>
        /// Updates a category Type.
        /// </summary>
        /// <param name="item">instance of class Category</param>
        [ExceptionCallHandler]
        public void UpdateType(CategoryTypeInfo item)
        {
            this.moduleType.Update(item);
        }

        /// <summary>
        /// Syncs a category's field links to list, matching them by FieldId. Stored links missing
        /// from list are deleted, new ones are added with the category id set, and links found in
        /// both take the list's Type when it differs. For example, stored {1,2} and list {2,3}
        /// delete 1, add 3, and update 2 only if its Type changed.
        /// </summary>
        public void UpdateFields(List<CategoryFieldInfo> list, int categoryId)
        {
            var cList = moduleField.ListbyCategory(categoryId);
            foreach (var cField in cList)
            {
                var item = list.Find(x => x.FieldId == cField.FieldId);
                if (item == null)
                    moduleField.Delete(cField);
                else if (item.Type != cField.Type)
                {
                    cField.Type = item.Type;
                    moduleField.Update(cField);
                }
            }

            foreach (var item in list)
            {
                var cField = cList.Find(x => x.FieldId == item.FieldId);
                if (cField == null)
                {
                    // The category id is written onto the caller's item before it is stored.
                    item.CategoryId = categoryId;
                    moduleField.Add(item);
                }
                else if (item.Type != cField.Type)
                {
                    cField.Type = item.Type;
                    moduleField.Update(cField);
                }
            }
        }

        /// <summary>
        /// Same sync as UpdateFields, applied to the category's time links and matched by TimeId.
        /// </summary>
        public void UpdateTimes(List<CategoryTimeInfo> list, int categoryId)
        {
            var cList = moduleTime.ListbyCategory(categoryId);
            foreach (var cTime in cList)
            {
                var item = list.Find(x => x.TimeId == cTime.TimeId);
                if (item == null)
                    moduleTime.Delete(cTime);
                else if (item.Type != cTime.Type)
                {
                    cTime.Type = item.Type;
                    moduleTime.Update(cTime);
                }
            }

            foreach (var item in list)
            {
                var cTime = cList.Find(x => x.TimeId == item.TimeId);
                if (cTime == null)
                {
                    item.CategoryId = categoryId;
                    moduleTime.Add(item);
                }
                else if (item.Type != cTime.Type)
                {
                    cTime.Type = item.Type;
                    moduleTime.Update(cTime);
                }
            }
        }

        /// <summary>
        /// Pushes a service's type list onto each of its root categories. For each type, a root
        /// keeps its stored model if that model differs from the service's previous one in orgList;
        /// otherwise it takes the new model. For example, old 5, root 8 and new 9 keep 8, while old
        /// 5, root 5 and new 9 give 9. CostModelId follows the same rule separately.
        /// </summary>
        public void UpdateTypes(List<ServiceTypeInfo> list, List<ServiceTypeInfo> orgList, int serviceId, int projectId)
        {
            //Actualizar Tipos para cada categoria
            //Buscar en la lista las categorias sin padre y sacar la lista de tipos incluyendo la herencia de los tipos.
            var categoryList = moduleOpened.ListbyService(serviceId, false);
            // The category and type lists are loaded once and shared by every recursive step, so
            // lookups see the links as they were here, not the rows added during the run.
            var typeList = moduleType.ListbyService(serviceId);
            // Only roots are handled here; their descendants are reached by the recursive helpers
            // through categoryList.
            var rootCategories = categoryList.FindAll(x => !x.ParentId.HasValue);
            foreach (var category in rootCategories)
            {
                var types = new List<CategoryTypeInfo>();
                foreach (var item in list)
                {
                    // The service's previous settings for this type; when there are none, the root
                    // simply takes the new models.
                    ServiceTypeInfo origItem = orgList.Find(x => x.ServiceId == item.ServiceId && x.Type == item.Type);
                    var refitem = typeList.Find(x => x.CategoryId == category.Id && x.Type == item.Type);
                    var titem = new CategoryTypeInfo();
                    titem.CategoryId = category.Id;
                    titem.Type = item.Type;
                    if (origItem != null && refitem != null && origItem.ModelId != refitem.ModelId)
                        titem.ModelId = refitem.ModelId;
                    else
                        titem.ModelId = item.ModelId;
                    if (origItem != null && refitem != null && origItem.CostModelId != refitem.CostModelId)
                        titem.CostModelId = refitem.CostModelId;
                    else
                        titem.CostModelId = item.CostModelId;
                    types.Add(titem);
                }
                // Each root's list then goes through the shared routine, with the root's own id as
                // the category whose extra types are removed.
                UpdateTypes(types, typeList, categoryList, category.Id.Value, serviceId, projectId);
            }
        }

        /// <summary>
        /// Loads the service's categories, inactive ones included, and all of its type links, then
        /// applies list to categoryId through the shared routine.
        /// </summary>
        [ExceptionCallHandler]
        public void UpdateTypes(List<CategoryTypeInfo> list, int categoryId, int serviceId, int projectId)
        {
            var categoryList = moduleOpened.ListbyService(serviceId, false);
            var typeList = moduleType.ListbyService(serviceId);
            this.UpdateTypes(list, typeList, categoryList, categoryId, serviceId, projectId);
        }

        /// <summary>
        /// Deletes a type link after first deleting the same type on every descendant, which is
        /// found through ParentId in categoryList. Children therefore go before their parent.
        /// </summary>
        private void DeleteTypeRecursive(CategoryTypeInfo type, List<CategoryTypeInfo> typeList, List<CategoryOpenedInfo> categoryList)
        {
            foreach (var category in categoryList.FindAll(x => x.ParentId == type.CategoryId))
            {
                foreach (var item in typeList.FindAll(x => x.CategoryId == category.Id && x.Type == type.Type))
                {
                    DeleteTypeRecursive(item, typeList, categoryList);
                }
            }
            moduleType.Delete(type);
        }

        /// <summary>
        /// Gives categoryId and all of its descendants the type type2, with item's model and cost
        /// model. Any category that already has that type in the preloaded typeList is skipped, and
        /// descendants are handled before the category itself.
        /// </summary>
        private void AddTypeRecursive(CategoryTypeInfo item, int categoryId, RenlazaType type2, List<CategoryTypeInfo> typeList, List<CategoryOpenedInfo> categoryList)
        {
            foreach (var category in categoryList.FindAll(x => x.ParentId == categoryId))
            {
                AddTypeRecursive(item, category.Id.Value, type2, typeList, categoryList);
            }
            var refitem = typeList.Find(x => x.Type == type2 && x.CategoryId == categoryId);
            if (refitem == null)
            {
                var type = new CategoryTypeInfo();
                type.ModelId = item.ModelId;
                type.CostModelId = item.CostModelId;
                type.CategoryId = categoryId;
                type.Type = type2;
                this.moduleType.Add(type);
            }
        }

        /// <summary>
        /// Moves models down the tree only where a link still holds the parent's original value.
        /// orgType has the parent's models from before the change. For example, when the parent
        /// changes from 5 to 9, a child with 5 becomes 9 and a child with 7 stays 7. Only
        /// descendants holding a link of the same type are visited.
        /// </summary>
        private void UpdateTypeRecursive(CategoryTypeInfo type, CategoryTypeInfo oldType, CategoryTypeInfo orgType, List<CategoryTypeInfo> typeList, List<CategoryOpenedInfo> categoryList)
        {
            foreach (var category in categoryList.FindAll(x => x.ParentId == oldType.CategoryId))
            {
                foreach (var item in typeList.FindAll(x => x.CategoryId == category.Id && x.Type == oldType.Type))
                {
                    UpdateTypeRecursive(type, item, orgType, typeList, categoryList);
                }
            }
            // A link is saved only if its model or its cost model actually changed.
            var refitem = false;
            if (oldType.ModelId == orgType.ModelId && oldType.ModelId != type.ModelId)
            {
                oldType.ModelId = type.ModelId;
                refitem = true;
            }
            if (oldType.CostModelId == orgType.CostModelId && oldType.CostModelId != type.CostModelId)
            {
                oldType.CostModelId = type.CostModelId;
                refitem = true;
            }
            if (refitem)
                moduleType.Update(oldType);
        }

        /// <summary>
        /// For each wanted type: if the category named on the item has no link of that type, the
        /// type is added down its subtree and to every folder of the service; otherwise its
        /// existing links are updated by the original-value rule. Then each link of categoryId
        /// whose type is missing from list is deleted, along with its descendants and its folder
        /// entries. Profiles are refreshed last.
        /// </summary>
        private void UpdateTypes(List<CategoryTypeInfo> list, List<CategoryTypeInfo> typeList, List<CategoryOpenedInfo> categoryList, int categoryId, int serviceId, int projectId)
        {
            CategoryTypeInfo refitem = null;
            foreach (var item in list)
            {
                refitem = typeList.Find(x => x.Type == item.Type && x.CategoryId == item.CategoryId);
                if (refitem == null)
                {
                    AddTypeRecursive(item, item.CategoryId.Value, item.Type.Value, typeList, categoryList);
                    foreach (var folder in moduleFolders.ListAllbyItem(serviceId, RenlazaType.Service, projectId, false))
                        moduleFolders.AddTypeRecursive(folder.Id, item.Type.Value);
                }
                else
                {
                    ///Actualizar correctamente los items y sus modelos hijos, comparando con el modelo original de los hijos.
                    //Pues si el modelo original de los items hijos no ha cambiado, se le debe adicionar al nuevo modelo que se le asigno al padre.
                    CategoryTypeInfo type = new CategoryTypeInfo();
                    // type is a snapshot of the link's models taken before UpdateTypeRecursive
                    // changes refitem, so descendants are compared against the old values.
                    type.ModelId = refitem.ModelId;
                    type.CostModelId = refitem.CostModelId;
                    UpdateTypeRecursive(item, refitem, type, typeList, categoryList);
                }
            }
            // Removal only checks categoryId's own links; a descendant loses a type only through
            // the recursive delete of its parent's link.
            foreach (var item in typeList.FindAll(x => x.CategoryId == categoryId))
            {
                var val = list.Find(x => x.Type == item.Type);
                if (val == null)
                {
                    DeleteTypeRecursive(item, typeList, categoryList);
                    foreach (var folder in moduleFolders.ListAllbyItem(serviceId, RenlazaType.Service, projectId, false))
                        moduleFolders.DeleteTypeRecursive(folder.Id, (RenlazaType)item.Type);
                }
            }
            // Runs once per call, after all adds, updates and deletes.
            moduleService.UpdateProfiles(serviceId);
        }

        /// <summary>
        /// Removes one type from every category of the service directly, with no recursion, no
        /// folder update and no profile refresh.
        /// </summary>
        public void DeleteTypes(int serviceId, RenlazaType type)
        {
            var list = this.moduleType.ListbyService(serviceId).FindAll(x => x.Type == type);
            foreach (var item in list)
                this.moduleType.Delete(item);
        }

        public CategoryTypeInfo GetType(int categoryId, RenlazaType type)
        {
            // Returns the one link of this type for the category, exactly as the type store gives
            // it.
            return this.moduleType.GetType(categoryId, type);
        }

        /// <summary>
        /// Lists the types.
        /// </summary>
        /// <param name="categoryId">The category id.</param>
        /// <returns>the list of Category's types.</returns>
        [ExceptionCallHandler]
        public List<CategoryTypeInfo> ListTypes(int categoryId)
        {
            // All type links of one category; the inherited types are stored as rows of their own
            // by the recursive add.
            return this.moduleType.ListbyCategory(categoryId);
        }

        /// <summary>
        /// Lists the quamelio categories.
        /// </summary>
        /// <param name="categoryId">The category id.</param>
        /// <returns>The list of Category's fields.</returns>
        [ExceptionCallHandler]
        public List<CategoryFieldInfo> ListFields(int categoryId)
        {
            return moduleField.ListbyCategory(categoryId);
        }

        /// <summary>
        /// Adds a category field.
        /// </summary>
        /// <param name="item">instance of class Category field</param> 
        [ExceptionCallHandler]
        public void AddField(CategoryFieldInfo item)
        {
            moduleField.Add(item);
        }

        /// <summary>
        /// Updates a category field.
        /// </summary>
        /// <param name="item">instance of class Category field</param>
        [ExceptionCallHandler]
        public void UpdateField(CategoryFieldInfo item)
        {
            moduleField.Update(item);
        }

        /// <summary>
        /// Deletes a category field.
        /// </summary>
        /// <param name="item">instance of class Category field</param>
        [ExceptionCallHandler]
        public void DeleteField(CategoryFieldInfo item)
        {
            moduleField.Delete(item);
        }

        public List<CategoryTimeInfo> ListTimes(int categoryId)
        {
            return moduleTime.ListbyCategory(categoryId);
        }

        [ExceptionCallHandler]
        public void AddTime(CategoryTimeInfo item)
        {
            moduleTime.Add(item);
        }

        [ExceptionCallHandler]
        public void UpdateTime(CategoryTimeInfo item)
        {
            moduleTime.Update(item);
        }

        [ExceptionCallHandler]
        public void DeleteTime(CategoryTimeInfo item)
        {
            moduleTime.Delete(item);
        }

        public List<CategoryTypeInfo> ListTypesbyService(int serviceId)
        {
            return moduleType.ListbyService(serviceId);
        }

        /// <summary>
        /// Copies a flat list of categories, linked to each other by their old ids, into serviceId.
        /// Roots, which have no ParentId, are added first, and the rest follow level by level. The
        /// new rows are returned in insertion order.
        /// </summary>
        public List<CategoryInfo> Add(List<CategoryInfo> list, int serviceId, List<CategoryTypeInfo> models = null)
        {
            var result = new List<CategoryInfo>();
            var parents = list.Where(x => !x.ParentId.HasValue).ToList();
            Addinternal(list, parents, serviceId, result, models);
            return result;
        }

        [ExceptionCallHandler]
        public void ImportCategories(int serviceId, Stream input)
        {
            // Reads an XML list of categories from input and adds it to the service in one
            // transaction, so a deserialization or add failure rolls back every row added so far.
            // No type links are imported, because models is left null.
            using (var ctx = context.Database.BeginTransaction())
            {
                try
                {
                    var xmlserializer = new XmlSerializer(typeof(List<CategoryInfo>));
                    var source = (List<CategoryInfo>)xmlserializer.Deserialize(input);
                    if (source != null)
                        Add(source, serviceId);
                    ctx.Commit();
                }
                catch (Exception)
                {
                    ctx.Rollback();
                    throw;
                }
            }
        }

        /// <summary>
        /// Handles one tree level per call. Each parent is added under serviceId, the children that
        /// pointed at its old id are rewired to the new id and given the parent's path plus their
        /// name, and model links for the old id move to the new id and are stored. For example, old
        /// id 4 becoming 31 turns a child's ParentId from 4 into 31.
        /// </summary>
        private void Addinternal(List<CategoryInfo> list, List<CategoryInfo> parents, int serviceId, List<CategoryInfo> res, List<CategoryTypeInfo> models = null)
        {
            var newParents = new List<CategoryInfo>();
            foreach (var parent in parents)
            {
                // The old id is kept so that children and model links can still be matched after
                // the new row gets its own id.
                int oldId = parent.Id.Value;
                var category = new CategoryOpenedInfo(parent);
                category.ServiceId = serviceId;
                moduleOpened.Add(category);
                var id = category.Id.Value;

                // The returned list holds the new open rows, not the caller's input items.
                res.Add(category);
                var childs = list.Where(x => x.ParentId == oldId).ToList();
                foreach (var item in childs)
                {
                    item.ParentId = id;
                    // The path is built from the input parent's Hierarchy, so roots keep whatever
                    // path the input gave them.
                    item.Hierarchy = parent.Hierarchy + "." + item.Name;
                }
                if (models != null)
                {
                    foreach (var item in models.Where(x => x.CategoryId == oldId))
                    {
                        // The caller's model link objects are changed in place and then stored.
                        item.CategoryId = id;
                        moduleType.Add(item);
                    }
                }
                newParents.AddRange(childs);
            }

            // Recursion ends at the first level with no children; a list with no roots adds
            // nothing at all.
            if (newParents.Count > 0)
                Addinternal(list, newParents, serviceId, res, models);
        }
    }
}
