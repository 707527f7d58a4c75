using System;
using System.Collections.Generic;
using Renlaza.ASMS.Entities;

namespace Renlaza.ASMS.Interfaces
{
    /// <summary>
    /// Interface for folders managent
    /// </summary>
    public interface IFolders
    {
        /// <summary>
        /// Get a folder
        /// </summary>
        /// <param name="id">folder id</param>
        /// <returns>Folder</returns>
        FolderInfo GetObject(int id);

        /// <summary>
        /// Delete a folder
        /// </summary>
        /// <param name="folderId">folder Id</param>
        void Delete(int folderId);

        /// <summary>
        /// Update a folder
        /// </summary>
        /// <param name="item">Folder</param>
        void Update(FolderInfo item);

        /// <summary>
        /// Add a folder
        /// </summary>
        /// <param name="item">Folder</param>
        void Add(FolderInfo item);

        /// <summary>
        /// Add a item
        /// </summary>
        /// <param name="folderId">Folder Id</param>
        /// <param name="type">type</param>
        /// <param name="itemId">item id</param>
        void AddItem(int folderId, RenlazaType type, int itemId);

        /// <summary>
        /// Add a item
        /// </summary>
        /// <param name="folderId">Folder Id</param>
        /// <param name="type">type</param>
        /// <param name="itemId">item id</param>
        /// <param name="now">time now</param>
        void AddItem(int folderId, RenlazaType type, int itemId, DateTime now);

        /// <summary>
        /// Delete a item
        /// </summary>
        /// <param name="folderId">Folder Id</param>
        /// <param name="type">type</param>
        /// <param name="itemId">item id</param>
        void DeleteItem(int folderId, RenlazaType type, int itemId);

        /// <summary>
        /// Delete a item
        /// </summary>
        /// <param name="folderId">Folder Id</param>
        /// <param name="type">type</param>
        /// <param name="itemId">item id</param>
        /// <param name="now">time now</param>
        void DeleteItem(int folderId, RenlazaType type, int itemId, DateTime now);

        /// <summary>
        /// Delete by item
        /// </summary>
        /// <param name="itemId">item id</param>
        /// <param name="type">type</param>
        void DeletebyItem(int itemId, RenlazaType type);

        /// <summary>
        /// Close a folder
        /// </summary>
        /// <param name="itemId">Item Id</param>
        /// <param name="type">type</param>
        void Close(int itemId, RenlazaType type);

        /// <summary>
        /// ReOpen a folder
        /// </summary>
        /// <param name="itemId">Item Id</param>
        /// <param name="closedItemId">Closed Item Id</param>
        /// <param name="type">Type</param>
        void ReOpen(int itemId, int closedItemId, RenlazaType type);

        /// <summary>
        /// List by project
        /// </summary>
        /// <param name="projectId">project id</param>
        /// <returns>List of folders</returns>
        List<FolderInfo> ListbyProject(int projectId);

        /// <summary>
        /// List by project and type 
        /// </summary>
        /// <param name="projectId">project id</param>
        /// <param name="type">type</param>
        /// <returns>List of folders</returns>
        List<FolderInfo> ListbyProjectandType(int projectId,RenlazaType type);

        /// <summary>
        /// List all by project
        /// </summary>
        /// <param name="projectId">project id</param>
        /// <returns>List of folders</returns>
        List<FolderInfo> ListAllbyProject(int projectId);

        /// <summary>
        /// List all by project and type
        /// </summary>
        /// <param name="projectId">project id</param>
        /// <param name="type">type</param>
        /// <returns>List of folders</returns>
        List<FolderInfo> ListAllbyProjectandType(int projectId, RenlazaType type);

        /// <summary>
        /// List Root by project
        /// </summary>
        /// <param name="projectId">project id</param>
        /// <returns>List of folders</returns>
        List<FolderInfo> ListRootbyProject(int projectId);

        /// <summary>
        /// List All Root by project
        /// </summary>
        /// <param name="projectId">project id</param>
        /// <returns>List of folders</returns>
        List<FolderInfo> ListAllRootbyProject(int projectId);

        /// <summary>
        /// List children by folder Id
        /// </summary>
        /// <param name="id">folder Id</param>
        /// <returns>List of folders</returns>
        List<FolderInfo> ListChildren(int id);

        /// <summary>
        /// List children by folder Id inside a project
        /// </summary>
        /// <param name="id">folder Id</param>
        /// <param name="projectId">project Id</param>
        /// <returns>List of folders</returns>
        List<FolderInfo> ListChildrenbyProject(int id, int projectId);

        /// <summary>
        /// List children by folder Id inside a project and type
        /// </summary>
        /// <param name="id">folder Id</param>
        /// <param name="projectId">project Id</param>
        /// <param name="type">type</param>
        /// <returns>List of folders</returns>
        List<FolderInfo> ListChildrenbyProjectandType(int id, int projectId, RenlazaType type);

        /// <summary>
        /// All children by folder Id
        /// </summary>
        /// <param name="id">folder Id</param>
        /// <returns>List of folders</returns>
        List<FolderInfo> ListAllChildren(int id);

        /// <summary>
        /// All children by folder Id inside a project
        /// </summary>
        /// <param name="id">folder Id</param>
        /// <param name="projectId">project Id</param>
        /// <returns>List of folders</returns>
        List<FolderInfo> ListAllChildrenbyProject(int id, int projectId);

        /// <summary>
        /// ListAllChildrenbyProjectandType children by folder Id inside a project
        /// </summary>
        /// <param name="id">folder Id</param>
        /// <param name="projectId">project Id</param>
        /// <param name="type">type</param>
        /// <returns>List of folders</returns>
        List<FolderInfo> ListAllChildrenbyProjectandType(int id, int projectId, RenlazaType type);

        /// <summary>
        /// find a folder
        /// </summary>
        /// <param name="lstItem">founders</param>
        /// <param name="projectId">project id</param>
        /// <returns>List of folders</returns>
        List<FolderInfo> ListSearch(List<SearchCondition> lstItem, int projectId);

        /// <summary>
        /// List all item 
        /// </summary>
        /// <param name="itemId">item id</param>
        /// <param name="type">item type</param>
        /// <param name="projectId">project id</param>
        /// <param name="closed">closed or not</param>
        /// <returns>List of folders</returns>
        List<FolderInfo> ListAllbyItem(int itemId, RenlazaType type, int projectId, bool closed = false);

        /// <summary>
        /// Add a type recursively starting by a folderId
        /// </summary>
        /// <param name="folderId">folder Id</param>
        /// <param name="type">Item Type</param>
        void AddTypeRecursive(int folderId, RenlazaType type);

        /// <summary>
        /// Delete a type recursively starting by a folderId
        /// </summary>
        /// <param name="folderId">folder Id</param>
        /// <param name="type">Item Type</param>
        void DeleteTypeRecursive(int folderId, RenlazaType type);

        /// <summary>
        /// List children by folder Id inside a project and multiple type
        /// </summary>
        /// <param name="id">folder Id</param>
        /// <param name="projectId">project Id</param>
        /// <param name="types">types</param>
        /// <returns>List of folders</returns>
        List<FolderInfo> ListChildrenbyProjectandTypes(int id, int projectId, RenlazaType[] types);
    }
}
