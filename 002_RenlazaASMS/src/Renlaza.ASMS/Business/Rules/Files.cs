namespace Renlaza.ASMS.Business.Rules
{
    using Renlaza.ASMS.Data.Access;
    using Renlaza.ASMS.Data.Context;
    using Renlaza.ASMS.Entities;
    using Renlaza.ASMS.Exceptions;
    using Renlaza.ASMS.Interfaces;
    using Renlaza.Common.Entities;
    using Renlaza.Common.Exceptions;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using FileInfo = Renlaza.ASMS.Entities.FileInfo;
    using SettingInfo = Renlaza.ASMS.Entities.SettingInfo;

    /// <summary>
    /// Gestor de contenidos: los archivos adjuntos guardados en carpetas. Cada archivo es un registro de la tabla de
    /// archivos cuyo nombre es su ruta ("carpeta/nombre") y cuyo tipo es su descripción; los adjuntos de un item
    /// están en la carpeta "ServiceDesk/(carpeta del tipo)/(id del item)". El contenido se guarda en el registro o,
    /// si la configuración indica una carpeta, en un archivo de esa carpeta con el id del registro como nombre.
    /// </summary>
    /// <seealso cref="Renlaza.ASMS.Interfaces.IFiles" />
    public class Files : IFiles
    {
        /// <summary>
        /// Clave del setting con la carpeta del contenido.
        /// </summary>
        private const string ContentPathKey = "ContentPath";

        #region Attributes

        private readonly BaseContext context;
        private readonly Lazy<FileDAO> lazyModuleFile;
        private readonly Lazy<SettingDAO> lazyModuleSetting;

        private FileDAO moduleFile
        {
            get { return lazyModuleFile.Value; }
        }

        private SettingDAO moduleSetting
        {
            get { return lazyModuleSetting.Value; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="Files"/> class.
        /// </summary>
        public Files(BaseContext _context, Lazy<FileDAO> _lazyModuleFile, Lazy<SettingDAO> _lazyModuleSetting)
        {
            context = _context;
            lazyModuleFile = _lazyModuleFile;
            lazyModuleSetting = _lazyModuleSetting;
        }

        #endregion

        #region Documents

        /// <summary>
        /// Lista los archivos de una carpeta (sin los de sus subcarpetas).
        /// </summary>
        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public List<DocumentInfo> ListFilesInfo(string path)
        {
            string folder = Folder(path) + "/";
            return moduleFile.List(x => x.Name.StartsWith(folder)).Where(x => x.Name.IndexOf('/', folder.Length) < 0).Select(ToDocument).ToList();
        }

        /// <summary>
        /// Lista los adjuntos de un item.
        /// </summary>
        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public List<DocumentInfo> ListFilesInfo(int itemId, RenlazaType type)
        {
            return ListFilesInfo(ItemFolder(itemId, type));
        }

        /// <summary>
        /// Pasa los archivos de un item a la carpeta de su nuevo tipo (sólo cambia la ruta, no el contenido).
        /// </summary>
        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public bool UpdateFolderInfoConvertItem(List<DocumentInfo> filesList, int itemId, RenlazaType newType)
        {
            foreach (var document in filesList)
            {
                Move(moduleFile.GetObject(document.Id), ItemFolder(itemId, newType));
            }
            return true;
        }

        /// <summary>
        /// Guarda un archivo en una carpeta; si la carpeta ya tiene un archivo con ese nombre lo reemplaza.
        /// </summary>
        /// <returns>Id del archivo</returns>
        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public int UploadFile(string name, string description, Stream input, string remotePath, bool isPublic = true)
        {
            byte[] content;
            using (var buffer = new MemoryStream())
            {
                input.CopyTo(buffer);
                content = buffer.ToArray();
            }

            string fullName = Folder(remotePath) + "/" + Path.GetFileName(name);
            var now = DateTime.Now;
            var user = Generic.GetCurrentUser();
            var item = moduleFile.List(x => x.Name == fullName).FirstOrDefault();
            if (item == null)
            {
                item = new FileInfo { Name = fullName, CreatedDate = now, CreatedBy = user };
                moduleFile.Add(item);
            }

            item.Type = description;
            item.Size = content.LongLength;
            item.ModifiedDate = now;
            item.ModifiedBy = user;
            item.Content = WriteContent(item.Id, content);
            moduleFile.Update(item);
            return item.Id;
        }

        /// <summary>
        /// Adjunta un archivo a un item.
        /// </summary>
        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public int UploadFile(string name, string description, Stream input, int itemId, RenlazaType type, bool isPublic = true)
        {
            return UploadFile(name, description, input, ItemFolder(itemId, type), isPublic);
        }

        /// <summary>
        /// Guarda en una carpeta un archivo local.
        /// </summary>
        /// <exception cref="FileNotFoundException">Si el archivo local no existe</exception>
        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public bool UploadFile(string path, string description, string remotePath)
        {
            using (var input = File.OpenRead(path))
            {
                UploadFile(Path.GetFileName(path), description, input, remotePath);
            }
            return true;
        }

        /// <summary>
        /// Elimina un archivo; si se indica el item, sólo si es un adjunto de ese item.
        /// </summary>
        /// <returns>Indica si se eliminó</returns>
        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public bool DeleteFile(int id, int? itemId = null, RenlazaType? type = null)
        {
            var item = moduleFile.GetObject(id);
            if (item == null || (itemId.HasValue && type.HasValue && !item.Name.StartsWith(ItemFolder(itemId.Value, type.Value) + "/")))
            {
                return false;
            }

            Delete(item);
            return true;
        }

        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public bool DeleteFile(int id, int? itemId, RenlazaType? type, int? userId, DateTime? now)
        {
            return DeleteFile(id, itemId, type);
        }

        /// <summary>
        /// Elimina el archivo de una ruta.
        /// </summary>
        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public bool DeleteFile(string path)
        {
            var item = GetbyPath(path);
            if (item == null)
            {
                return false;
            }

            Delete(item);
            return true;
        }

        /// <summary>
        /// Elimina los adjuntos de un item.
        /// </summary>
        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public void DeletebyItem(int itemId, RenlazaType type)
        {
            foreach (var document in ListFilesInfo(itemId, type))
            {
                Delete(moduleFile.GetObject(document.Id));
            }
        }

        /// <summary>
        /// Devuelve a un item reabierto los adjuntos que tenía al cerrarse.
        /// </summary>
        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public void ReOpen(int itemId, int closedItemId, RenlazaType type)
        {
            foreach (var document in ListFilesInfo(closedItemId, type))
            {
                Move(moduleFile.GetObject(document.Id), ItemFolder(itemId, type));
            }
        }

        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public DocumentInfo GetFileInfo(int id)
        {
            var item = moduleFile.GetObject(id);
            return item == null ? null : ToDocument(item);
        }

        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public DocumentInfo GetFileInfobyPath(string path)
        {
            var item = GetbyPath(path);
            return item == null ? null : ToDocument(item);
        }

        /// <summary>
        /// Escribe el contenido de un archivo.
        /// </summary>
        /// <exception cref="FileNotFoundException">Si el archivo no existe</exception>
        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public void DownloadFile(int id, Stream output)
        {
            var content = DownloadFile(id);
            output.Write(content, 0, content.Length);
        }

        /// <summary>
        /// Lee el contenido de un archivo.
        /// </summary>
        /// <exception cref="FileNotFoundException">Si el archivo no existe</exception>
        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public byte[] DownloadFile(int id)
        {
            var item = moduleFile.GetObject(id);
            if (item == null)
            {
                throw new FileNotFoundException(id.ToString());
            }
            return ReadContent(item);
        }

        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public bool FileExist(int id)
        {
            return moduleFile.GetObject(id) != null;
        }

        #endregion

        #region Configuration

        /// <summary>
        /// Elimina la configuración: el contenido de los archivos nuevos se guarda en la base de datos.
        /// </summary>
        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public void DeleteConfiguration()
        {
            var setting = GetSetting();
            if (setting != null)
            {
                moduleSetting.Delete(setting);
            }
        }

        /// <summary>
        /// Guarda la configuración.
        /// </summary>
        /// <exception cref="ArgumentException">Si la configuración no es válida</exception>
        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public void SaveConfiguration(ContentConfigurationInfo config)
        {
            IsValid(config);
            var setting = GetSetting();
            if (setting == null)
            {
                moduleSetting.Add(new SettingInfo { Key = ContentPathKey, AppCode = ApplicationCode.ASMService, Value = config.Path });
            }
            else
            {
                setting.Value = config.Path;
                moduleSetting.Update(setting);
            }
        }

        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public ContentConfigurationInfo GetConfiguration()
        {
            var setting = GetSetting();
            return new ContentConfigurationInfo { Path = setting == null ? null : setting.Value };
        }

        /// <summary>
        /// Valida una configuración: su carpeta, si la tiene, debe ser una ruta absoluta.
        /// </summary>
        /// <exception cref="ArgumentException">Si la configuración no es válida</exception>
        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public bool IsValid(ContentConfigurationInfo configuration)
        {
            if (configuration == null || (!string.IsNullOrWhiteSpace(configuration.Path) && !Path.IsPathRooted(configuration.Path)))
            {
                throw new ArgumentException("InvalidContentConfiguration");
            }
            return true;
        }

        #endregion

        #region Files

        /// <summary>
        /// Obtiene un archivo con su contenido.
        /// </summary>
        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public FileInfo GetFile(int id)
        {
            var item = moduleFile.GetObject(id);
            if (item == null || item.Content != null)
            {
                return item;
            }

            return new FileInfo
            {
                Id = item.Id,
                Name = item.Name,
                Size = item.Size,
                Type = item.Type,
                Content = ReadContent(item),
                CreatedDate = item.CreatedDate,
                ModifiedDate = item.ModifiedDate,
                CreatedBy = item.CreatedBy,
                ModifiedBy = item.ModifiedBy
            };
        }

        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public void AddFile(FileInfo item)
        {
            moduleFile.Add(item);
        }

        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public void UpdateFile(FileInfo item)
        {
            moduleFile.Update(item);
        }

        /// <summary>
        /// Elimina un archivo con su contenido.
        /// </summary>
        [ExceptionCallHandler(PolicyType.DataAccessPolicy)]
        public void DeleteFile(int id)
        {
            var item = moduleFile.GetObject(id);
            if (item != null)
            {
                Delete(item);
            }
        }

        #endregion

        #region Private

        /// <summary>
        /// Carpeta de los adjuntos de un item.
        /// </summary>
        private static string ItemFolder(int itemId, RenlazaType type)
        {
            string folder;
            switch (type)
            {
                case RenlazaType.Change:
                    folder = "Changes";
                    break;
                case RenlazaType.Incident:
                    folder = "Incidents";
                    break;
                case RenlazaType.Problem:
                    folder = "Problems";
                    break;
                case RenlazaType.ServiceCall:
                    folder = "ServiceCalls";
                    break;
                case RenlazaType.Task:
                    folder = "Tasks";
                    break;
                case RenlazaType.Service:
                    folder = "Services";
                    break;
                case RenlazaType.SLA:
                    folder = "SLAs";
                    break;
                case RenlazaType.Article:
                    folder = "Solutions";
                    break;
                default:
                    folder = type.ToString();
                    break;
            }
            return "ServiceDesk/" + folder + "/" + itemId.ToString();
        }

        /// <summary>
        /// Ruta de carpeta normalizada: separada por "/" y sin "/" al final.
        /// </summary>
        private static string Folder(string path)
        {
            return (path ?? string.Empty).Replace('\\', '/').TrimEnd('/');
        }

        private FileInfo GetbyPath(string path)
        {
            string name = Folder(path);
            return moduleFile.List(x => x.Name == name).FirstOrDefault();
        }

        private DocumentInfo ToDocument(FileInfo item)
        {
            int? userId = item.ModifiedBy ?? item.CreatedBy;
            return new DocumentInfo
            {
                Id = item.Id,
                Name = item.Name.Substring(item.Name.LastIndexOf('/') + 1),
                Description = item.Type,
                CreationDate = item.CreatedDate.GetValueOrDefault(),
                LastModifiedUsername = userId.HasValue ? context.Users.Where(x => x.Id == userId.Value).Select(x => x.UserName).FirstOrDefault() : null
            };
        }

        private void Move(FileInfo item, string folder)
        {
            item.Name = folder + "/" + item.Name.Substring(item.Name.LastIndexOf('/') + 1);
            moduleFile.Update(item);
        }

        private void Delete(FileInfo item)
        {
            string contentPath = ContentPath(item.Id);
            if (contentPath != null && File.Exists(contentPath))
            {
                File.Delete(contentPath);
            }
            moduleFile.Delete(item);
        }

        /// <summary>
        /// Guarda el contenido en la carpeta configurada y devuelve null, o lo devuelve para guardarlo en el registro.
        /// </summary>
        private byte[] WriteContent(int id, byte[] content)
        {
            string contentPath = ContentPath(id);
            if (contentPath == null)
            {
                return content;
            }

            Directory.CreateDirectory(Path.GetDirectoryName(contentPath));
            File.WriteAllBytes(contentPath, content);
            return null;
        }

        private byte[] ReadContent(FileInfo item)
        {
            if (item.Content != null)
            {
                return item.Content;
            }

            string contentPath = ContentPath(item.Id);
            if (contentPath == null || !File.Exists(contentPath))
            {
                throw new FileNotFoundException(item.Name);
            }
            return File.ReadAllBytes(contentPath);
        }

        /// <summary>
        /// Archivo del contenido en la carpeta configurada, o null si no hay carpeta.
        /// </summary>
        private string ContentPath(int id)
        {
            string root = GetConfiguration().Path;
            return string.IsNullOrWhiteSpace(root) ? null : Path.Combine(root, id.ToString());
        }

        private SettingInfo GetSetting()
        {
            return moduleSetting.List(x => x.Key == ContentPathKey && x.AppCode == ApplicationCode.ASMService && x.ProjectId == null && x.Type == null).FirstOrDefault();
        }

        #endregion
    }
}
