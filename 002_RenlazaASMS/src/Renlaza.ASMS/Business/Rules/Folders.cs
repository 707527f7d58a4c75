namespace Renlaza.ASMS.Business.Rules
{
using Renlaza.ASMS.Data.Access;
using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Exceptions;
using Renlaza.ASMS.Interfaces;
using Renlaza.Common.Exceptions;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Security.Permissions;

    /// <seealso cref="Renlaza.ASMS.Interfaces.IFolders" />
    public class Folders : IFolders
    {
        /// <summary>
        /// The context
        /// </summary>
        private readonly BaseContext context;
        /// <summary>
        /// The lazy module folders
        /// </summary>
        private readonly Lazy<FoldersDAO> lazyModuleFolders;
        /// <summary>
        /// The lazy module type
        /// </summary>
        private readonly Lazy<FolderTypeDAO> lazyModuleType;
        /// <summary>
        /// The lazy module item opened
        /// </summary>
        private readonly Lazy<FolderItemOpenedDAO> lazyModuleItemOpened;
        /// <summary>
        /// The lazy module item closed
        /// </summary>
        private readonly Lazy<FolderItemClosedDAO> lazyModuleItemClosed;

        /// <summary>
        /// Gets the module folders.
        /// </summary>
        /// <value>
        /// The module folders.
        /// </value>
        private FoldersDAO moduleFolders
        {
            get
            {
                return this.lazyModuleFolders.Value;
            }
        }

        /// <summary>
        /// Gets the type of the module.
        /// </summary>
        /// <value>
        /// The type of the module.
        /// </value>
        private FolderTypeDAO moduleType
        {
            get
            {
                return this.lazyModuleType.Value;
            }
        }

        /// <summary>
        /// Gets the module item opened.
        /// </summary>
        /// <value>
        /// The module item opened.
        /// </value>
        private FolderItemOpenedDAO moduleItemOpened
        {
            get
            {
                return this.lazyModuleItemOpened.Value;
            }
        }

        /// <summary>
        /// Gets the module item closed.
        /// </summary>
        /// <value>
        /// The module item closed.
        /// </value>
        private FolderItemClosedDAO moduleItemClosed
        {
            get
            {
                return this.lazyModuleItemClosed.Value;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Folders"/> class.
        /// </summary>
        /// <param name="_context">The context.</param>
        /// <param name="_lazyModuleFolders">The lazy module folders.</param>
        /// <param name="_lazyModuleType">Type of the lazy module.</param>
        /// <param name="_lazyModuleItemOpened">The lazy module item opened.</param>
        /// <param name="_lazyModuleItemClosed">The lazy module item closed.</param>
        public Folders(BaseContext _context, Lazy<FoldersDAO> _lazyModuleFolders, Lazy<FolderTypeDAO> _lazyModuleType, Lazy<FolderItemOpenedDAO> _lazyModuleItemOpened, Lazy<FolderItemClosedDAO> _lazyModuleItemClosed)
        {
            // The DAOs are created lazily on first use of their property, so a method that needs
            // only one DAO never builds the others. The context is used directly only to open
            // transactions.
            context = _context;
            this.lazyModuleFolders = _lazyModuleFolders;
            this.lazyModuleType = _lazyModuleType;
            this.lazyModuleItemOpened = _lazyModuleItemOpened;
            this.lazyModuleItemClosed = _lazyModuleItemClosed;
        }

        /// <summary>
        /// Gets the object.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <returns></returns>
        /// <exception cref="DataAccessException">
        /// </exception>
        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public FolderInfo GetObject(Int32 id)
        {
            return this.moduleFolders.GetObject(id);
        }

        /// <summary>
        /// Lists the by project.
        /// </summary>
        /// <param name="projectId">The project identifier.</param>
        /// <returns></returns>
        /// <exception cref="DataAccessException">
        /// </exception>
        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public List<FolderInfo> ListbyProject(int projectId)
        {
            // Passing true as the first flag is the only difference from ListAllbyProject, which
            // passes false for the same project.
            return this.moduleFolders.List(true, projectId: projectId);
        }
        /// <summary>
        /// Lists all by project.
        /// </summary>
        /// <param name="projectId">The project identifier.</param>
        /// <returns></returns>
        /// <exception cref="DataAccessException">
        /// </exception>
        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public List<FolderInfo> ListAllbyProject(int projectId)
        {
            return this.moduleFolders.List(false, projectId: projectId);
        }

        /// <summary>
        /// Lists the root by project.
        /// </summary>
        /// <param name="projectId">The project identifier.</param>
        /// <returns></returns>
        /// <exception cref="DataAccessException">
        /// </exception>
        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public List<FolderInfo> ListRootbyProject(int projectId)
        {
            // This differs from ListAllRootbyProject only in passing true instead of false as the
            // first flag.
            return this.moduleFolders.ListRoot(true, projectId: projectId);
        }

        /// <summary>
        /// Lists all root by project.
        /// </summary>
        /// <param name="projectId">The project identifier.</param>
        /// <returns></returns>
        /// <exception cref="DataAccessException">
        /// </exception>
        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public List<FolderInfo> ListAllRootbyProject(int projectId)
        {
            return this.moduleFolders.ListRoot(false, projectId: projectId);
        }
        /// <summary>
        /// Lists the by project and type.
        /// </summary>
        /// <param name="projectId">The project identifier.</param>
        /// <param name="type">The type.</param>
        /// <returns></returns>
        /// <exception cref="DataAccessException">
        /// </exception>
        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public List<FolderInfo> ListbyProjectandType(int projectId, RenlazaType type)
        {
            return this.moduleFolders.List(true, type, projectId);
        }

        /// <summary>
        /// Lists the search.
        /// </summary>
        /// <param name="lstItem">The LST item.</param>
        /// <param name="projectId">The project identifier.</param>
        /// <returns></returns>
        /// <exception cref="DataAccessException">
        /// </exception>
        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public List<FolderInfo> ListSearch(List<SearchCondition> lstItem, int projectId)
        {
            // SearchCondition turns the condition list into one filter string. The project id goes
            // to the DAO as a separate argument, not as part of that string.
            var whereString = SearchCondition.GetFilterQueryList(lstItem);
            return this.moduleFolders.ListSearch(whereString, projectId);
        }

        /// <summary>
        /// Lists the children.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <returns></returns>
        /// <exception cref="DataAccessException">
        /// </exception>
        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public List<FolderInfo> ListChildren(int id)
        {
            // The flag is true here and false in ListAllChildren. Otherwise the calls are
            // identical.
            return this.moduleFolders.ListChildren(id, true);
        }

        /// <summary>
        /// Lists all children.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <returns></returns>
        /// <exception cref="DataAccessException">
        /// </exception>
        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public List<FolderInfo> ListAllChildren(int id)
        {
            return this.moduleFolders.ListChildren(id, false);
        }

        /// <summary>
        /// Lists the children.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <param name="projectId">The project identifier.</param>
        /// <returns></returns>
        /// <exception cref="DataAccessException">
        /// </exception>
        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public List<FolderInfo> ListChildrenbyProject(int id, int projectId)
        {
            return this.moduleFolders.ListChildren(id, true, projectId: projectId);
        }

        /// <summary>
        /// Lists all children.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <param name="projectId">The project identifier.</param>
        /// <returns></returns>
        /// <exception cref="DataAccessException">
        /// </exception>
        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public List<FolderInfo> ListAllChildrenbyProject(int id, int projectId)
        {
            return this.moduleFolders.ListChildren(id, false, projectId: projectId);
        }

        /// <summary>
        /// Lists the by project and type.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <param name="projectId">The project identifier.</param>
        /// <param name="type">The type.</param>
        /// <returns></returns>
        /// <exception cref="DataAccessException">
        /// </exception>
        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public List<FolderInfo> ListChildrenbyProjectandType(int id, int projectId, RenlazaType type)
        {
            return this.moduleFolders.ListChildren(id, true, type, projectId);
        }

        /// <summary>
        /// Lists the by project and type.
        /// </summary>
        /// <param name="projectId">The project identifier.</param>
        /// <param name="type">The type.</param>
        /// <returns></returns>
        /// <exception cref="DataAccessException">
        /// </exception>
        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public List<FolderInfo> ListAllbyProjectandType(int projectId, RenlazaType type)
        {
            return this.moduleFolders.List(false, type, projectId);
        }

        /// <summary>
        /// Lists all by item.
        /// </summary>
        /// <param name="itemId">The item identifier.</param>
        /// <param name="type">The type.</param>
        /// <param name="projectId">The project identifier.</param>
        /// <param name="closed">if set to <c>true</c> [closed].</param>
        /// <returns></returns>
        /// <exception cref="DataAccessException">
        /// </exception>
        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public List<FolderInfo> ListAllbyItem(int itemId, RenlazaType type, int projectId, bool closed = false)
        {
            // The first flag is false, as in the other ListAll methods. By default, closed is
            // false.
            return this.moduleFolders.ListbyItem(false, itemId, type, projectId, closed);
        }

        /// <summary>
        /// Deletes the specified folder identifier.
        /// </summary>
        /// <param name="folderId">The folder identifier.</param>
        /// <exception cref="DataAccessException">
        /// </exception>
        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        [PrincipalPermission(SecurityAction.Demand, Role = "Folders.Delete")]
        public void Delete(int folderId)
        {
            // Rollback followed by a bare throw keeps the original exception and stack trace for
            // the DataAccessPolicy handler.
            using (var transaction = context.Database.BeginTransaction())
            {
                try
                {
                    this.moduleFolders.Delete(folderId);
                    transaction.Commit();
                }
                catch (Exception)
                {
                    transaction.Rollback();
                    throw;
                }
            }
        }

        /// <summary>
        /// Updates the specified item.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <exception cref="DataAccessException">
        /// </exception>
        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        [PrincipalPermission(SecurityAction.Demand, Role = "Folders.Update")]
        public void Update(FolderInfo item)
        {
            this.moduleFolders.Update(item);
        }

        /// <summary>
        /// Adds the specified item.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <exception cref="DataAccessException">
        /// </exception>
        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        [PrincipalPermission(SecurityAction.Demand, Role = "Folders.Add")]
        public void Add(FolderInfo item)
        {
            this.moduleFolders.Add(item);
        }

        /// <summary>
        /// Deletes the by item.
        /// </summary>
        /// <param name="itemId">The item identifier.</param>
        /// <param name="type">The type.</param>
        public void DeletebyItem(int itemId, RenlazaType type)
        {
            var items = this.moduleItemOpened.ListbyItem(itemId, type);
            foreach (FolderItemOpenedInfo item in items)
            {
                // Each link removed lowers the counters of its folder and of every ancestor. An
                // item filed in two folders therefore decrements both chains, once each. This
                // method opens no transaction of its own, so every DAO call runs under whatever
                // transaction the caller has started.
                this.moduleItemOpened.Delete(item);
                this.DeleteTypeRecursive(item.FolderId, type);
            }
        }

        /// <summary>
        /// Deletes the specified (folder identifier, type, item identifier).
        /// </summary>
        /// <param name="folderId">The folder identifier.</param>
        /// <param name="type">The type.</param>
        /// <param name="itemId">The item identifier.</param>
        /// <exception cref="DataAccessException">
        /// </exception>
        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public void DeleteItem(int folderId, RenlazaType type, int itemId)
        {
            using (var transaction = context.Database.BeginTransaction())
            {
                try
                {
                    var now = DateTime.Now;
                    // Removing the link and every counter change along the ancestor chain share
                    // one transaction. Any exception rolls all of it back and is rethrown
                    // unchanged for the DataAccessPolicy handler.
                    this.DeleteItem(folderId, type, itemId, now);
                    transaction.Commit();
                }
                catch (Exception)
                {
                    transaction.Rollback();
                    throw;
                }
            }
        }

        /// <summary>
        /// Deletes the item.
        /// </summary>
        /// <param name="folderId">The folder identifier.</param>
        /// <param name="type">The type.</param>
        /// <param name="itemId">The item identifier.</param>
        /// <param name="now">The now.</param>
        public void DeleteItem(int folderId, RenlazaType type, int itemId, DateTime now)
        {
            //---------------- deletion of item
            var item = new FolderItemOpenedInfo();
            item.FolderId = folderId;
            item.Type = type;
            item.ItemId = itemId;
            // The link to remove is described only by folder, type and item id, in a new entity
            // rather than a loaded one. The counters are lowered afterwards, whether or not such a
            // link existed.
            this.moduleItemOpened.Delete(item);
            //-------------------count of files ------------
            this.DeleteTypeRecursive(folderId, type);
        }

        /// <summary>
        /// Deletes the type recursive.
        /// </summary>
        /// <param name="folderId">The folder identifier.</param>
        /// <param name="type">The type.</param>
        /// <exception cref="DataAccessException">
        /// </exception>
        public void DeleteTypeRecursive(int folderId, RenlazaType type)
        {
            //-------------------count of files ------------
            var folderType = this.moduleType.GetObject(folderId, type);
            // If the folder has no counter row for this type, the decrement is skipped, but the
            // walk still goes on to the parent below.
            if (folderType != null)
            {
                // Every folder keeps one counter row per type. The row counts items of that type
                // filed in the folder itself and in all its descendants, because AddTypeRecursive
                // raises the same counter on every ancestor. For example, a count of 3 drops to 2
                // and is updated, while a count of 1 drops to 0 and the row is deleted. A row is
                // therefore never stored with a count of zero.
                folderType.Count--;
                if (folderType.Count > 0)
                {
                    this.moduleType.Update(folderType);
                }
                else
                {
                    this.moduleType.Delete(folderType);
                }
            }


            // This walks one level up the tree. The recursion stops at a folder with no ParentId,
            // or at one that GetObject does not return. For example, removing an item from folder
            // 7 under parent 3, which is a root, decrements the counter on 7 and then on 3.
            var folder = this.moduleFolders.GetObject(folderId);
            if (folder != null)
            {
                if (folder.ParentId != null)
                {
                    this.DeleteTypeRecursive(folder.ParentId.Value, type);
                }
            }
        }

        /// <summary>
        /// Adds the item.
        /// </summary>
        /// <param name="folderId">The folder identifier.</param>
        /// <param name="type">The type.</param>
        /// <param name="itemId">The item identifier.</param>
        /// <exception cref="DataAccessException">
        /// </exception>
        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public void AddItem(int folderId, RenlazaType type, int itemId)
        {
            using (var transaction = context.Database.BeginTransaction())
            {
                try
                {
                    var now = DateTime.Now;
                    // Adding the link and raising the counters up the tree commit together or not
                    // at all. A failure at any level rolls back the levels already updated.
                    this.AddItem(folderId, type, itemId, now);
                    transaction.Commit();
                }
                catch (Exception)
                {
                    transaction.Rollback();
                    throw;
                }
            }
        }

        /// <summary>
        /// Adds the item.
        /// </summary>
        /// <param name="folderId">The folder identifier.</param>
        /// <param name="type">The type.</param>
        /// <param name="itemId">The item identifier.</param>
        /// <param name="now">The now.</param>
        public void AddItem(int folderId, RenlazaType type, int itemId, DateTime now)
        {
            //---------------- add item
            var item = new FolderItemOpenedInfo();
            item.FolderId = folderId;
            item.Type = type;
            item.ItemId = itemId;
            // The link is added before the counters are raised, and both run inside the caller's
            // transaction when called from the three-argument overload.
            this.moduleItemOpened.Add(item);
            //-------------------count of files ------------
            this.AddTypeRecursive(folderId, type);
        }

        /// <summary>
        /// Adds the type recursive.
        /// </summary>
        /// <param name="folderId">The folder identifier.</param>
        /// <param name="type">The type.</param>
        /// <exception cref="DataAccessException">
        /// </exception>
        public void AddTypeRecursive(int folderId, RenlazaType type)
        {
            //-------------------count of files ------------
            var folderType = this.moduleType.GetObject(folderId, type);
            // The first item of this type under a folder creates its row with a count of 1, and
            // later items increment it. This is the mirror of DeleteTypeRecursive, which removes
            // the row when the count reaches zero.
            if (folderType == null)
            {
                folderType = new FolderTypeInfo();
                folderType.FolderId = folderId;
                folderType.Type = type;
                folderType.Count = 1;
                this.moduleType.Add(folderType);
            }
            else
            {
                folderType.Count++;
                this.moduleType.Update(folderType);
            }

            // For example, adding to folder 7 in the chain 7 → 3 → 1 raises this type's counter on
            // 7, 3 and 1, with one recursive call per level. Any change here must stay in step
            // with DeleteTypeRecursive, or the counts drift.
            var folder = this.moduleFolders.GetObject(folderId);
            if (folder != null)
            {
                if (folder.ParentId != null)
                {
                    this.AddTypeRecursive(folder.ParentId.Value, type);
                }
            }
        }
        /// <summary>
        /// Closes the specified item identifier.
        /// </summary>
        /// <param name="itemId">The item identifier.</param>
        /// <param name="type">The type.</param>
        /// <exception cref="DataAccessException">
        /// </exception>
        public void Close(int itemId, RenlazaType type)
        {
            var items = this.moduleItemOpened.ListbyItem(itemId, type);
            foreach (FolderItemOpenedInfo item in items)
            {
                // Closing moves each open link into the closed table and then removes it from the
                // open table. The folder type counters are not touched, so a closed item still
                // counts towards its folders.
                this.moduleItemClosed.Add(new FolderItemClosedInfo(item));
                this.moduleItemOpened.Delete(item);
            }
        }
        /// <summary>
        /// Res the open.
        /// </summary>
        /// <param name="itemId">The item identifier.</param>
        /// <param name="closedItemId">The closed item identifier.</param>
        /// <param name="type">The type.</param>
        public void ReOpen(int itemId, int closedItemId, RenlazaType type)
        {
            var items = this.moduleItemClosed.ListbyItem(closedItemId, type);
            foreach (FolderItemClosedInfo item in items)
            {
                // The closed link is copied back as an open link, but under itemId, which may
                // differ from closedItemId. The reopened links therefore attach to the new item.
                // As in Close, the counters are left unchanged.
                var item2 = new FolderItemOpenedInfo(item);
                item2.ItemId = itemId;
                this.moduleItemOpened.Add(item2);
                this.moduleItemClosed.Delete(item);
            }
        }
        /// <summary>
        /// Lists all children by project and type.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <param name="projectId">The project identifier.</param>
        /// <param name="type">The type.</param>
        /// <returns></returns>
        /// <exception cref="DataAccessException">
        /// </exception>
        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public List<FolderInfo> ListAllChildrenbyProjectandType(int id, int projectId, RenlazaType type)
        {
            return this.moduleFolders.ListChildren(id, false, type, projectId);
        }
        /// <summary>
        /// Lists the children by project and types.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <param name="projectId">The project identifier.</param>
        /// <param name="types">The types.</param>
        /// <returns></returns>
        /// <exception cref="DataAccessException">
        /// </exception>
        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public List<FolderInfo> ListChildrenbyProjectandTypes(int id, int projectId, RenlazaType[] types)
        {
            // The whole types array is passed to the DAO in a single call, rather than one query
            // per type.
            return this.moduleFolders.ListChildren(id, true, types, projectId);
        }
        /// <summary>
        /// Lists the by project and types.
        /// </summary>
        /// <param name="projectId">The project identifier.</param>
        /// <param name="types">The types.</param>
        /// <returns></returns>
        /// <exception cref="DataAccessException">
        /// </exception>
        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public List<FolderInfo> ListbyProjectandTypes(int projectId, RenlazaType[] types)
        {
            return this.moduleFolders.List(true, types, projectId);
        }
    }
}
