using System.Collections.Generic;
using System.IO;
using Renlaza.Common.Entities;

namespace Renlaza.ASMS.Interfaces
{
    using Renlaza.ASMS.Entities;

    /// <summary>
    /// Interface for Files managent
    /// </summary>
    public interface IFiles
    {
        /// <summary>
        /// List all files in the given path
        /// </summary>
        /// <param name="path">path of the files collection</param>
        /// <returns>list of files information</returns>
        List<DocumentInfo> ListFilesInfo(string path);

        /// <summary>
        /// convert item type folder, edit only file info, not file
        /// </summary>
        /// <param name="filesList">files list</param>
        /// <param name="itemId">call id</param>
        /// <param name="newType">new type</param>
        /// <returns>True/False</returns>
        bool UpdateFolderInfoConvertItem(List<DocumentInfo> filesList, int itemId,
            RenlazaType newType);

        /// <summary>
        /// List files by type and id
        /// </summary>
        /// <param name="itemId">parent id</param>
        /// <param name="type">type</param>
        /// <returns>List </returns>
        List<DocumentInfo> ListFilesInfo(int itemId, RenlazaType type);

        /// <summary>
        /// Uploads the file.
        /// </summary>
        /// <param name="name">The name of the file</param>
        /// <param name="description">The description of the file</param>
        /// <param name="input">The file stream</param>
        /// <param name="remotePath">The destination folder where the file will be stored</param>
        /// <param name="isPublic">Indicates if the file is public or not</param>
        /// <returns>The total of file copied</returns>
        /// <exception cref="FileNotFoundException">If the file is not found it send the correspondig exception</exception>
        int UploadFile(string name, string description, Stream input, string remotePath, bool isPublic = true);

        /// <summary>
        /// Uploads the file.
        /// </summary>
        /// <param name="name">The name of the file</param>
        /// <param name="description">The description of the file</param>
        /// <param name="input">The file stream</param>
        /// <param name="itemId">The item id to send</param>
        /// <param name="type">The item type to send</param>
        /// <param name="isPublic">Indicates if the file is public or not</param>
        /// <returns>The total of file copied</returns>
        /// <exception cref="FileNotFoundException">If the file is not found it send the correspondig exception</exception>
        int UploadFile(string name, string description, Stream input, int itemId, RenlazaType type, bool isPublic = true);

        /// <summary>
        /// Upload a file
        /// </summary>
        /// <param name="path">File path</param>
        /// <param name="description">Description</param>
        /// <param name="remotePath">Remote Path</param>
        /// <returns>True/False</returns>
        bool UploadFile(string path, string description, string remotePath);

        /// <summary>
        /// Delete a file
        /// </summary>
        /// <param name="id">file id</param>
        /// <param name="itemId">item id</param>
        /// <param name="type">type</param>
        /// <returns>True/False</returns>
        bool DeleteFile(int id, int? itemId = null, RenlazaType? type = null);

        /// <summary>
        /// Delete a file
        /// </summary>
        /// <param name="id">file id</param>
        /// <param name="itemId">item id</param>
        /// <param name="type">type</param>
        /// <param name="userId"> userId</param>
        /// <param name="now"> Time</param>
        /// <returns>True/False</returns>
        bool DeleteFile(int id, int? itemId, RenlazaType? type, int? userId, System.DateTime? now);

        /// <summary>
        /// Delete a file by path
        /// </summary>
        /// <param name="path">File path</param>
        /// <returns>True/False</returns>
        bool DeleteFile(string path);

        /// <summary>
        /// Delete files by item
        /// </summary>
        /// <param name="itemId">item id</param>
        /// <param name="type">type</param>
        void DeletebyItem(int itemId, RenlazaType type);

        /// <summary>
        /// ReOpen a file
        /// </summary>
        /// <param name="itemId">Item Id</param>
        /// <param name="closedItemId">Closed Item Id</param>
        /// <param name="type">type</param>
        void ReOpen(int itemId, int closedItemId, RenlazaType type);

        /// <summary>
        /// return the file information inside a document info object
        /// </summary>
        /// <param name="id"> file identifier </param>
        /// <returns> a document info object </returns>
        DocumentInfo GetFileInfo(int id);

        /// <summary>
        /// return the file information inside a document info object
        /// </summary>
        /// <param name="path"> path object </param>
        /// <returns> a document info object </returns>
        DocumentInfo GetFileInfobyPath(string path);

        /// <summary>
        /// Download a file
        /// </summary>
        /// <param name="id"> file identifier </param>
        /// <param name="output"> Output Stream </param>
        void DownloadFile(int id, Stream output);

        /// <summary>
        /// Download a file
        /// </summary>
        /// <param name="id"> file identifier </param>
        /// <returns> Bytes array </returns>
        byte[] DownloadFile(int id);


        /// <summary>
        /// Validates if a file exist.
        /// </summary>
        /// <param name="id">The file Id</param>
        /// <returns>Indicates whether a doocument exists or not</returns>
        bool FileExist(int id);

        /// <summary>
        /// Delete the renlaza content configuration
        /// </summary>
        void DeleteConfiguration();

        /// <summary>
        /// Save the renlaza content configuration
        /// </summary>
        /// <param name="config">The renlaza content configuration</param>
        void SaveConfiguration(ContentConfigurationInfo config);

        /// <summary>
        /// Retrieves the renlaza content configuration
        /// </summary>
        /// <returns>The set of connections configuration</returns>
        ContentConfigurationInfo GetConfiguration();

        /// <summary>
        /// Validates if a configuration is valid
        /// </summary>
        /// <param name="configuration">The renlaza content configuration to validate</param>
        /// <returns>throw an exception if the configuration is malformed</returns>
        bool IsValid(ContentConfigurationInfo configuration);


        /// <summary>
        /// Get a object
        /// </summary>
        /// <param name="id">File id</param>
        /// <returns>File</returns>
        FileInfo GetFile(int id);

        /// <summary>
        /// Add a File
        /// </summary>
        /// <param name="item">Item</param>
        void AddFile(FileInfo item);

        /// <summary>
        /// Update a file
        /// </summary>
        /// <param name="item">Item</param>
        void UpdateFile(FileInfo item);

        /// <summary>
        /// Delete a file
        /// </summary>
        /// <param name="id">File Id</param>
        void DeleteFile(int id);
    }
}
